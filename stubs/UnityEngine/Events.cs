// Part of the Unity engine stand-in: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners added in code are not serialized, so Instantiate gives a copy with none, as in Unity.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> m_Calls = new List<Delegate>();

        internal void Add(Delegate call) { if (call != null) m_Calls.Add(call); }
        internal void Remove(Delegate call) { m_Calls.RemoveAll(c => c.Equals(call)); }
        /// <summary>Removes the listeners added in code.</summary>
        public void RemoveAllListeners() { m_Calls.Clear(); }
        /// <summary>The listeners when Invoke starts: one added meanwhile is called from the next Invoke on.</summary>
        internal Delegate[] Calls { get { return m_Calls.ToArray(); } }

    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Calls) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Calls) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
