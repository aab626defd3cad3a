// Stand-in for the Unity engine: UnityEvent and UnityAction (runtime listeners, and the persistent ones a scene or prefab holds).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A listener as a scene or prefab holds it: the target (a component, or a prefab's object with the type name of its
    // component) and the method, called with the event's arguments.
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] Object m_Target;
        [SerializeField] string m_TargetAssemblyTypeName;
        [SerializeField] string m_MethodName;

        internal void Invoke(object[] args)
        {
            var target = m_Target is GameObject go ? go.GetComponent(StandIn.DataLoader.FindType(m_TargetAssemblyTypeName)) : m_Target;
            target.GetType().GetMethods().First(m => m.Name == m_MethodName && m.GetParameters().Length == args.Length).Invoke(target, args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> calls;
        internal List<Delegate> Calls { get { return calls ?? (calls = new List<Delegate>()); } }
        protected void Add(Delegate call) { Calls.Add(call); }
        protected Delegate[] Snapshot() { return Calls.ToArray(); }
        protected void InvokePersistent(params object[] args) { foreach (var c in m_PersistentCalls.ToArray()) c.Invoke(args); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
    }
}
