// Stand-in for Unity's UnityEvent family (runtime listeners, and the persistent calls a prefab file sets) and UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call set in a prefab file: a method without arguments on the target object's component of the named type.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] Object m_Target;
        [SerializeField] string m_TargetType;
        [SerializeField] string m_MethodName;

        internal void Invoke()
        {
            var type = Serializer.FindType(m_TargetType);
            var target = m_Target is GameObject go && type != null ? go.GetComponent(type) : null;
            if (target == null || !Lifecycle.Send(target, m_MethodName))
                Debug.LogError("Persistent call " + m_TargetType + "." + m_MethodName + " has no receiver on " + m_Target);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<Delegate> m_Listeners = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
        /// <summary>Runs the persistent calls, then gives the runtime listeners; listeners added while invoking wait for the next Invoke.</summary>
        protected Delegate[] Snapshot()
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke();
            return m_Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }
}
