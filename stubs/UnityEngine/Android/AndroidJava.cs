// Stand-in for Unity's Android bridge: a Java class name is the C# type of the same full name (loaded assemblies or assembly AndroidSdk), called by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type m_Type;
        internal readonly object m_Instance;

        internal AndroidJavaObject(Type type, object instance) { m_Type = type; m_Instance = instance; }

        /// <summary>
        /// Releases nothing, unlike Unity, where Dispose frees the Java reference the object holds;
        /// calls made after Dispose still work here.
        /// </summary>
        public virtual void Dispose() { }

        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(m_Instance, methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));
        public T GetStatic<T>(string fieldName) => Wrap<T>(GetMember(null, fieldName));

        internal static Type FindClass(string className)
        {
            string name = className.Replace('/', '.').Replace('$', '+');
            Type t = Type.GetType(name);
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                t ??= a.GetType(name);
            try { t ??= Type.GetType(name + ", AndroidSdk"); } catch (Exception) { }
            return t ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        BindingFlags Flags(object target) => BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);

        object Invoke(object target, string name, object[] args)
        {
            args = Unwrap(args ?? new object[0]);
            var m = m_Type.GetMethods(Flags(target)).FirstOrDefault(x => x.Name == name && Fits(x.GetParameters(), args))
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name + " in " + m_Type.FullName);
            try { return m.Invoke(target, Convert(m.GetParameters(), args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException); }
        }

        object GetMember(object target, string name)
        {
            var f = m_Type.GetField(name, Flags(target));
            if (f != null) return f.GetValue(target);
            var p = m_Type.GetProperty(name, Flags(target)) ?? throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
            return p.GetValue(target);
        }

        /// <summary>AndroidJavaObject arguments become the objects they wrap; proxies go as themselves.</summary>
        static object[] Unwrap(object[] args) =>
            args.Select(a => a is AndroidJavaClass c ? c.m_Type : a is AndroidJavaObject o ? o.m_Instance : a).ToArray();

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (args[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[i]) && !(pt.IsPrimitive && args[i].GetType().IsPrimitive)) return false;
            }
            return true;
        }

        static object[] Convert(ParameterInfo[] ps, object[] args) =>
            args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, ps[i].ParameterType)).ToArray();

        static T Wrap<T>(object r)
        {
            if (r == null) return default;
            if (typeof(T) == typeof(AndroidJavaObject) && !(r is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r.GetType(), r);
            if (r is T t) return t;
            return (T)System.Convert.ChangeType(r, typeof(T));
        }
    }

    /// <summary>A Java class: static members only.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }

    /// <summary>A C# implementation of a Java interface; the Java side calls its methods by name.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is discarded and never looked up, so any string is accepted; Unity
        /// loads it as the proxy's javaInterface class.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }

        public virtual object Invoke(string methodName, object[] args)
        {
            args ??= new object[0];
            var m = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new AndroidJavaException("No such proxy method: " + methodName);
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
        }
    }
}

namespace com.unity3d.player
{
    /// <summary>The engine's Java side: the current activity and messages to GameObjects.</summary>
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>Delivered on the next frame, as on a device: GameObject.Find(name).SendMessage(method, arg).</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.StandIn.Player.NextFrame(() =>
            {
                var go = UnityEngine.GameObject.Find(gameObjectName);
                if (go != null) go.SendMessage(methodName, message);
                else UnityEngine.Debug.LogWarning("SendMessage: object " + gameObjectName + " not found!");
            });
        }
    }

    public class UnityPlayerActivity
    {
        /// <summary>
        /// Gives back the activity itself, while Android's getApplicationContext returns the
        /// application context, a different object.
        /// </summary>
        public UnityPlayerActivity getApplicationContext() => this;
    }
}
