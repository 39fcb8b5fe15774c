// Stand-in for Unity's Time, Application, Debug, PlayerPrefs, Screen, SystemInfo, QualitySettings, Input and scene
// management, driven by UnityEngine.StandIn.Player and its Settings.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            // No cap is applied: Unity limits deltaTime to Time.maximumDeltaTime, but here a Tick
            // of 2 s at timeScale 1 gives a deltaTime of 2.
            deltaTime = seconds * s_TimeScale;
            time += deltaTime;
            // Grows only by the seconds passed to each frame, not with the wall clock as in Unity,
            // so realtime waits such as WaitForSecondsRealtime follow the simulated frames.
            realtimeSinceStartup += seconds;
        }
        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, ChineseSimplified = 40, ChineseTraditional = 41 }

    // ProjectSettings/ProjectSettings.json: {"bundleVersion": "...", "scenes": ["Splash", ...]}.
    internal static class ProjectSettings
    {
        static JObject s_Json;
        static JObject Json
        {
            get
            {
                if (s_Json != null) return s_Json;
                var file = Path.Combine(Player.Settings.ProjectSettingsRoot, "ProjectSettings.json");
                return s_Json = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            }
        }
        internal static void Reload() => s_Json = null;
        internal static string BundleVersion => (string)Json["bundleVersion"] ?? "1.0";
        internal static string[] Scenes => Json["scenes"]?.ToObject<string[]>() ?? new string[0];
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace argument is always empty here, where Unity supplies one.
        /// </summary>
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);

        public static string persistentDataPath { get { Directory.CreateDirectory(Player.Settings.DataPath); return Player.Settings.DataPath; } }
        public static string streamingAssetsPath => Player.Settings.StreamingAssetsRoot;
        public static string version => ProjectSettings.BundleVersion;
        public static NetworkReachability internetReachability => Player.Settings.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static SystemLanguage systemLanguage => Player.Settings.SystemLanguage;
        /// <summary>
        /// Doesn't end the process as a built Unity player does; after the quit messages and the
        /// PlayerPrefs save, later Ticks still run.
        /// </summary>
        public static void Quit() => Player.Quit();
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string s = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.WriteLine(s);
            else if (type == LogType.Warning) Console.WriteLine("Warning: " + s);
            else Console.Error.WriteLine(type + ": " + s);
            Application.RaiseLog(s, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        /// <summary>
        /// Draws nothing, while Unity shows the line in the editor's scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    // In memory; loaded from and saved to PlayerPrefs.json under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string FilePath => Path.Combine(Player.Settings.DataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        s_Values[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
                return s_Values;
            }
        }
        internal static void Reload() => s_Values = null;

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            Directory.CreateDirectory(Player.Settings.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Screen
    {
        public static int width => Player.Settings.ScreenWidth;
        public static int height => Player.Settings.ScreenHeight;
        public static float dpi => Player.Settings.Dpi;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Player.Settings.OperatingSystem;
        public static int graphicsMemorySize => Player.Settings.GraphicsMemorySize;
    }

    // No renderer: a quality level changes nothing.
    public static class QualitySettings
    {
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    // No touch screen is simulated; keys come from Player.PressKey and are down for one frame.
    public static class Input
    {
        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => Player.s_KeysDown.Contains(key);
    }

    public enum KeyCode { Escape = 27 }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal int m_Index;
        public int buildIndex => m_Index;
        public string name { get { var s = ProjectSettings.Scenes; return m_Index >= 0 && m_Index < s.Length ? s[m_Index] : ""; } }
    }

    // Scenes hold no content here: loading one, at the end of the frame, destroys the root objects not kept by
    // DontDestroyOnLoad, makes the scene active and raises sceneLoaded.
    public static class SceneManager
    {
        internal static int s_Active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => ProjectSettings.Scenes.Length;
        public static Scene GetActiveScene() => new Scene { m_Index = s_Active };

        public static void LoadScene(string sceneName)
        {
            int i = Array.FindIndex(ProjectSettings.Scenes, s => s == sceneName || s.EndsWith("/" + sceneName));
            if (i < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            LoadScene(i);
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= sceneCountInBuildSettings)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Player.AtEndOfFrame(() =>
            {
                foreach (var go in GameObject.s_All.ToArray())
                    if (Object.IsAlive(go) && go.transform.m_Parent is null && !go.m_DontDestroy) Object.DestroyImmediate(go);
                s_Active = sceneBuildIndex;
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            });
        }
    }
}
