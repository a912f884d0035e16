// Stand-in for UnityEngine.Events (see README.md): events with listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        public void RemoveAllListeners() { m_listeners.Clear(); }

        protected void Raise(params object[] args)
        {
            foreach (Delegate d in m_listeners.ToArray())
            {
                // Listener exceptions arrive wrapped in TargetInvocationException here, unlike
                // Unity, which calls listeners directly.
                d.DynamicInvoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }

        public void Invoke() { Raise(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }

        public void Invoke(T0 arg0) { Raise(arg0); }
    }
}
