// Stand-in for the Unity player loop: the host API UnityEngine.StandIn.Player (frames, quit, focus, keys, reset),
// the lifecycle messages found by name, coroutines with their yield instructions, and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public sealed class PlayerSettings
    {
        static string Env(string name, string fallback) { var v = System.Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? fallback : v; }
        static string Here(string folder) => Path.Combine(AppContext.BaseDirectory, folder);

        public string DataPath = Env("STANDIN_DATA_PATH", Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".local", "share", "StandInGame"));
        public string ResourcesRoot = Env("STANDIN_RESOURCES", Here("Resources"));
        public string StreamingAssetsRoot = Env("STANDIN_STREAMING_ASSETS", Here("StreamingAssets"));
        public string ProjectSettingsRoot = Env("STANDIN_PROJECT_SETTINGS", Here("ProjectSettings"));
        public SystemLanguage SystemLanguage = Enum.TryParse(Env("STANDIN_LANGUAGE", "English"), true, out SystemLanguage l) ? l : SystemLanguage.English;
        public bool Online = Env("STANDIN_ONLINE", "true") is string o && o != "0" && !o.Equals("false", StringComparison.OrdinalIgnoreCase);
        public int ScreenWidth = int.Parse(Env("STANDIN_SCREEN_WIDTH", "1024"));
        public int ScreenHeight = int.Parse(Env("STANDIN_SCREEN_HEIGHT", "768"));
        public float Dpi = float.Parse(Env("STANDIN_DPI", "160"), System.Globalization.CultureInfo.InvariantCulture);
        public int GraphicsMemorySize = int.Parse(Env("STANDIN_GRAPHICS_MEMORY", "1024"));
        public string OperatingSystem = Env("STANDIN_OS", "Android OS 9 / API-28 (stand-in)");
        public string Redirect = Env("STANDIN_REDIRECT", null);
    }

    public static class Player
    {
        public static PlayerSettings Settings { get; set; } = new PlayerSettings();

        static List<Action> s_NextFrame = new List<Action>(), s_EndOfFrame = new List<Action>();
        static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static bool s_InFrame, s_InEndOfFrame;

        // For the engine: runs at the start of the next Tick, before Updates.
        internal static void NextFrame(Action a) { lock (s_NextFrame) s_NextFrame.Add(a); }
        // For the engine: runs after LateUpdate of the current frame (of the next one outside a Tick).
        internal static void AtEndOfFrame(Action a) => s_EndOfFrame.Add(a);

        public static void PressKey(KeyCode key) => s_PendingKeys.Add(key);

        public static void Tick(float seconds)
        {
            if (s_InFrame) throw new InvalidOperationException("Player.Tick called inside a frame");
            s_InFrame = true;
            try
            {
                Time.Advance(seconds);
                s_KeysDown = s_PendingKeys;
                s_PendingKeys = new HashSet<KeyCode>();
                List<Action> next;
                lock (s_NextFrame) { next = s_NextFrame; s_NextFrame = new List<Action>(); }
                foreach (var a in next) Safe(a);
                Lifecycle.StartAndUpdate();
                Invokes.Run();
                Coroutines.Run(false);
                Lifecycle.Broadcast("LateUpdate", null, true);
                s_InEndOfFrame = true;
                Coroutines.Run(true);
                while (s_EndOfFrame.Count > 0)
                {
                    var end = s_EndOfFrame;
                    s_EndOfFrame = new List<Action>();
                    foreach (var a in end) Safe(a);
                }
            }
            finally
            {
                s_InFrame = s_InEndOfFrame = false;
                s_KeysDown.Clear();
            }
        }

        // Frames of 1/30 s covering the given time.
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds * 30f - 1e-3f));
            for (int i = 0; i < n; i++) Tick(1f / 30f);
        }

        public static void Quit()
        {
            Lifecycle.Broadcast("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        public static void Focus(bool hasFocus) => Lifecycle.Broadcast("OnApplicationFocus", new object[] { hasFocus }, false);

        // For tests: destroys every object now and puts the engine back to its starting state.
        public static void Reset()
        {
            // OnDisable/OnDestroy may make new objects (a singleton asked for on the way out): destroy those too.
            for (int pass = 0; pass < 10 && GameObject.s_All.Any(Object.IsAlive); pass++)
                foreach (var go in GameObject.s_All.ToArray())
                    if (Object.IsAlive(go) && go.transform.m_Parent is null) Object.DestroyImmediate(go);
            GameObject.s_All.Clear();
            Lifecycle.s_Behaviours.Clear();
            Coroutines.s_All.Clear();
            Invokes.s_All.Clear();
            lock (s_NextFrame) s_NextFrame.Clear();
            s_EndOfFrame.Clear();
            s_PendingKeys.Clear();
            s_KeysDown.Clear();
            s_InFrame = s_InEndOfFrame = false;
            Time.Reset();
            PlayerPrefs.Reload();
            SceneManager.s_Active = 0;
            ProjectSettings.Reload();
            Resources.ClearCache();
            AudioListener.pause = false;
        }

        internal static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.StandIn;

    // Messages (Awake, OnEnable, Start, Update, ...) are found by name on the most derived type, any visibility.
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name, argc), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                return s_Methods[(type, name, argc)] = m;
            }
        }

        internal static bool Send(object target, string name, object[] args = null)
        {
            var m = FindMethod(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            // Every message that returns an IEnumerator, Update and LateUpdate included, runs as a
            // coroutine here; Unity allows this for Start but reports an error for an Update
            // written as a coroutine.
            try
            {
                // A message written as a coroutine (IEnumerator Start()) runs as one.
                if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour mb) Coroutines.Start(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var c in t.m_Children) Collect(c, into);
        }

        internal static void Wake(Component c)
        {
            if (!c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b) Refresh(b);
        }

        internal static void Refresh(Behaviour b)
        {
            bool want = b.enabled && b.m_Awoken && Object.IsAlive(b) && b.gameObject.activeInHierarchy;
            if (want && !b.m_Running) { b.m_Running = true; Send(b, "OnEnable"); }
            else if (!want && b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
        }

        // After an activation or parent change: wakes/enables what became active, disables what became
        // inactive (stopping its coroutines).
        internal static void RefreshTree(Transform t)
        {
            var go = t.gameObject;
            if (go.m_IsAsset || !Object.IsAlive(go)) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!Object.IsAlive(c)) continue;
                if (go.activeInHierarchy) Wake(c);
                else
                {
                    if (c is Behaviour b) Refresh(b);
                    if (c is MonoBehaviour mb) Coroutines.Stop(x => x.m_Owner == mb);
                }
            }
            foreach (var ch in t.m_Children.ToArray()) if (Object.IsAlive(ch)) RefreshTree(ch);
        }

        internal static void Kill(Component c)
        {
            if (c is Behaviour b && b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
            if (c is MonoBehaviour mb) { Coroutines.Stop(x => x.m_Owner == mb); Invokes.Cancel(mb, null); }
            if (c.m_Awoken) Send(c, "OnDestroy");
        }

        internal static void StartAndUpdate()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in s_Behaviours.ToArray())
                    if (b.m_Running && !b.m_Started && Object.IsAlive(b)) { b.m_Started = true; any = true; Send(b, "Start"); }
            }
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Running && b.m_Started && Object.IsAlive(b)) Send(b, "Update");
        }

        // running: only enabled behaviours of active objects that have started (LateUpdate); else every behaviour
        // of an active object (application messages).
        internal static void Broadcast(string message, object[] args, bool running)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (Object.IsAlive(b) && (running ? b.m_Running && b.m_Started : b.gameObject.activeInHierarchy)) Send(b, message, args);
        }
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_Until;
    }

    public class AsyncOperation
    {
        public virtual bool isDone { get; internal set; }
    }
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal bool m_Done;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield; nested IEnumerators (and CustomYieldInstructions) run inline.
        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                var e = c.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator inner) { c.m_Stack.Push(inner); continue; }
                c.m_Wait = y;
                c.m_Frame = Time.frameCount;
                if (y is WaitForEndOfFrame && !(Player.s_InFrame && !Player.s_InEndOfFrame)) c.m_Frame++;
                if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_Wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= c.m_Frame;
            if (endOfFrame || Time.frameCount <= c.m_Frame) return false;
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= c.m_Until;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return true;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (!Object.IsAlive(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var c in s_All) if (!c.m_Done && match(c)) c.m_Done = true;
        }
    }

    internal static class Invokes
    {
        internal sealed class Entry { public MonoBehaviour Owner; public string Name; public float Due, Rate; }
        internal static readonly List<Entry> s_All = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            if (Lifecycle.FindMethod(owner.GetType(), name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_All.Add(new Entry { Owner = owner, Name = name, Due = Time.time + Math.Max(0f, time), Rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string name) => s_All.RemoveAll(e => e.Owner == owner && (name == null || e.Name == name));
        internal static bool Pending(MonoBehaviour owner, string name) => s_All.Any(e => e.Owner == owner && e.Name == name);

        // Due calls in time order on scaled time; a repeating call catches up if a frame spans several periods.
        internal static void Run()
        {
            while (true)
            {
                Entry next = null;
                foreach (var e in s_All) if (e.Due <= Time.time && (next == null || e.Due < next.Due)) next = e;
                if (next == null) return;
                if (next.Rate > 0f) next.Due += next.Rate; else s_All.Remove(next);
                if (Object.IsAlive(next.Owner)) Lifecycle.Send(next.Owner, next.Name);
                else s_All.Remove(next);
            }
        }
    }
}
