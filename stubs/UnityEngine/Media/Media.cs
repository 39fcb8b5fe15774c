// Stand-in for Unity's Animator (parameters remembered), audio (AudioSource/AudioClip/AudioListener, timed but silent), ParticleSystem, Gizmos and ScreenCapture.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Keeps the parameters it is given so callers can read them back; a trigger stays set until reset.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        /// <summary>Every trigger set, in order (stand-in only: there is no state machine to consume them).</summary>
        public List<string> TriggerHistory { get; } = new List<string>();

        public void SetTrigger(string name) { m_Bools[name] = true; TriggerHistory.Add(name); }
        public void ResetTrigger(string name) => m_Bools[name] = false;
        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(name, out var v) ? v : 0;
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>A clip from a sound file; a WAV header gives its length, other files count as empty clips.</summary>
        internal static AudioClip FromFile(string path)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            try
            {
                byte[] b = File.ReadAllBytes(path);
                int bits = 16;
                for (int i = 12; i + 8 <= b.Length;)
                {
                    string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                    int size = BitConverter.ToInt32(b, i + 4);
                    if (id == "fmt " && i + 24 <= b.Length) { clip.channels = BitConverter.ToInt16(b, i + 10); clip.frequency = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
                    else if (id == "data" && clip.channels > 0 && bits > 0) clip.samples = Math.Min(size, b.Length - i - 8) / (clip.channels * bits / 8);
                    i += 8 + size + (size & 1);
                }
            }
            catch (Exception) { }
            return clip;
        }
    }

    public static class AudioListener
    {
        static AudioListener() { StandIn.Player.OnReset += () => { pause = false; volume = 1f; }; }
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays silently: playing from Play until the delay plus the clip's length has passed, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        bool m_Playing;
        float m_Start;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying => m_Playing && m_Clip != null && (m_Loop || Time.unscaledTime - m_Start < m_Clip.length);

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay) { m_Playing = true; m_Start = Time.unscaledTime + delay; }
        public void Stop() => m_Playing = false;

        void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
        void OnDisable() => Stop();
    }

    /// <summary>Plays (nothing drawn) while its object is active if playOnAwake, until told otherwise.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Told, m_Playing;
        bool Playing => m_Told ? m_Playing : m_PlayOnAwake && gameObject.activeInHierarchy;
        public bool isPlaying => Playing;
        public bool isStopped => !Playing;

        public void Play(bool withChildren = true) => Each(withChildren, p => p.m_Playing = true);
        public void Stop(bool withChildren = true) => Each(withChildren, p => p.m_Playing = false);

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) { a(p); p.m_Told = true; }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class ScreenCapture
    {
        /// <summary>At the end of the frame writes a blank PNG of the screen size; a relative name goes under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            StandIn.Player.AtEndOfFrame(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllBytes(path, Texture2D.BlankPng(w, h));
            });
        }
    }
}
