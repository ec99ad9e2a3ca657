// Stand-in for Unity's UnityEngine.Events.UnityEventBase, UnityEvent and UnityEvent<T0>: the persistent calls (a scene's,
// kept by Instantiate) and the runtime listeners, stored and invoked in that order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        /// <summary>The calls a scene or prefab sets (UnityEditor.Events.UnityEventTools); RemoveAllListeners leaves them.</summary>
        internal readonly List<Delegate> m_PersistentCalls = new List<Delegate>();

        /// <summary>The persistent calls, then the runtime listeners.</summary>
        internal Delegate[] Calls()
        {
            var calls = new List<Delegate>(m_PersistentCalls);
            calls.AddRange(m_Listeners);
            return calls.ToArray();
        }

        internal void Add(Delegate listener)
        {
            if (listener == null) throw new ArgumentNullException("call");
            m_Listeners.Add(listener);
        }

        internal void Remove(Delegate listener)
        {
            int i = m_Listeners.FindLastIndex(d => d.Equals(listener));
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        /// <summary>Calls the persistent calls, then the listeners present when Invoke starts, in the order they were added.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        /// <summary>
        /// Calls the persistent calls, then the listeners present when Invoke starts, in the order they were added;
        /// a persistent call set without the argument (UnityEventTools.AddVoidPersistentListener) is called without it.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls())
                if (call is UnityAction<T0> action) action(arg0); else ((UnityAction)call)();
        }
    }
}
