// Stand-in for UnityEngine.GameObject, Component, Behaviour, MonoBehaviour and EventSystems.UIBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject of the scenes (prefab assets are not listed), in creation order.
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_IsAsset, m_DontDestroy;
        int m_Layer;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            var t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (!asset) s_All.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];
        /// <summary>
        /// Any integer is stored, unlike Unity, which only accepts layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed || !m_ActiveSelf) return false;
                var p = transform.m_Parent;
                return p is null || p.gameObject.activeInHierarchy;
            }
        }
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Lifecycle.RefreshTree(transform);
        }

        // path "A/B/C" starts at a root object; a plain name matches any active object.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            foreach (var go in s_All.ToArray())
            {
                if (!IsAlive(go) || !go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == trimmed && (name[0] != '/' || go.transform.m_Parent is null)) return go;
                }
                else if (go.transform.m_Parent is null && go.name == trimmed.Substring(0, slash))
                {
                    var t = go.transform.Find(trimmed.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public Component AddComponent(Type componentType)
        {
            if (Transform.NeedsRect(componentType)) transform.MakeRect();
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            // Attributes such as RequireComponent are not honored here, whereas Unity's
            // AddComponent also adds the components a type requires.
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) Lifecycle.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset && c is MonoBehaviour mb) Lifecycle.s_Behaviours.Add(mb);
        }

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            var list = new List<GameObject>();
            Lifecycle.Collect(transform, list);
            return list.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_Components).Where(type.IsInstanceOfType);
        }
        IEnumerable<Component> InParent(Type type, bool includeInactive)
        {
            for (var t = transform; !(t is null); t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.m_Components)
                        if (type.IsInstanceOfType(c)) yield return c;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component GetComponentInParent(Type type, bool includeInactive = false) => InParent(type, includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        // Calls the named method (any visibility) on every component; inactive objects get nothing.
        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in m_Components.ToArray())
                if (IsAlive(c)) any |= value == null ? Lifecycle.Send(c, methodName) || Lifecycle.Send(c, methodName, new object[] { null })
                                                       : Lifecycle.Send(c, methodName, new[] { value });
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            var all = new List<GameObject>();
            Lifecycle.Collect(transform, all);
            foreach (var g in all)
            {
                g.m_Dying = true;
                foreach (var c in g.m_Components.ToArray()) Lifecycle.Kill(c);
            }
            var parent = transform.m_Parent;
            if (!(parent is null)) parent.m_Children.Remove(transform);
            transform.m_Parent = null;
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) Lifecycle.s_Behaviours.Remove(mb);
                }
                s_All.Remove(g);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject is null ? base.name : m_GameObject.name; set { if (m_GameObject is null) base.name = value; else m_GameObject.name = value; } }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (this is Transform) { m_Dying = false; Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            Lifecycle.Kill(this);
            m_GameObject.m_Components.Remove(this);
            if (this is MonoBehaviour mb) Lifecycle.s_Behaviours.Remove(mb);
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool m_Running; // OnEnable called and no OnDisable since

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Lifecycle.Refresh(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && !(m_GameObject is null) && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);
        public void StopAllCoroutines() => Coroutines.Stop(c => c.m_Owner == this);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
        public bool IsInvoking(string methodName) => Invokes.Pending(this, methodName);
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
