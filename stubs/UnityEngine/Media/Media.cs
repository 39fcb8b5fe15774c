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
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        /// <summary>Every trigger set, in order (stand-in only: there is no state machine to consume them).</summary>
        public List<string> TriggerHistory { get; } = new List<string>();

        public void SetTrigger(string name) { m_Bools[name] = true; TriggerHistory.Add(name); }
        public void ResetTrigger(string name) => m_Bools[name] = false;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class AudioClip : Object
    {
        internal float m_Length;

        /// <summary>A clip from a sound file; a WAV header gives its length, other files count as empty clips.</summary>
        internal static AudioClip FromFile(string path)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            try
            {
                byte[] b = File.ReadAllBytes(path);
                int bits = 16, channels = 0, frequency = 0;
                for (int i = 12; i + 8 <= b.Length;)
                {
                    string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                    int size = BitConverter.ToInt32(b, i + 4);
                    if (id == "fmt " && i + 24 <= b.Length) { channels = BitConverter.ToInt16(b, i + 10); frequency = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
                    else if (id == "data" && channels > 0 && bits > 0 && frequency > 0) clip.m_Length = (float)(Math.Min(size, b.Length - i - 8) / (channels * bits / 8)) / frequency;
                    i += 8 + size + (size & 1);
                }
            }
            catch (Exception) { }
            return clip;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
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
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying => m_Playing && m_Clip != null && (m_Loop || Time.realtimeSinceStartup - m_Start < m_Clip.m_Length);

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay) { m_Playing = true; m_Start = Time.realtimeSinceStartup + delay; }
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

        public void Play(bool withChildren = true) => Each(withChildren, p => p.m_Playing = true);
        public void Stop(bool withChildren = true) => Each(withChildren, p => p.m_Playing = false);

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) { a(p); p.m_Told = true; }
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class ScreenCapture
    {
        /// <summary>At the end of the frame writes a blank PNG of the screen size; a relative name goes under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            int w = Screen.width, h = Screen.height;
            StandIn.Player.AtEndOfFrame(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllBytes(path, Texture2D.BlankPng(w, h));
            });
        }
    }
}
