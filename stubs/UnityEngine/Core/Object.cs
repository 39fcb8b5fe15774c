// Stand-in for UnityEngine.Object, ScriptableObject, TextAsset and the inspector attributes (plain C#, no Unity runtime).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] int m_InstanceID = ++s_NextId;
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed, m_Dying;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.m_InstanceID = ++s_NextId; return c; }

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other == null ? !IsAlive(this) : other is Object o && this == o;
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";

        // Destroy happens at the end of the frame; until then the object is still usable.
        public static void Destroy(Object obj) { if (IsAlive(obj)) StandIn.Player.AtEndOfFrame(() => DestroyImmediate(obj)); }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj) || obj.m_Dying) return;
            obj.m_Dying = true;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.gameObject;
            // A component or child object marks its root here, while Unity only accepts root
            // objects or components on them and warns for the rest.
            if (IsAlive(go)) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);

        // Only live objects of the scenes whose GameObject is active; prefab assets are never found.
        static IEnumerable<Object> Scan(Type type)
        {
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!IsAlive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }
        public static Object FindObjectOfType(Type type) => Scan(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)Scan(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Scan(typeof(T)).Cast<T>().ToArray();
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
