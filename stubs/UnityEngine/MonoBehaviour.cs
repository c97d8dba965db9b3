// Part of the Unity engine stand-in: MonoBehaviour (coroutines, Invoke; the life cycle runs from StandIn).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnableCalled, m_Started;

        /// <summary>Runs the routine at once up to its first yield; not on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = StandIn.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutine.Start(this, routine, methodName);
        }

        /// <summary>Stops the coroutines started by this name (only those started with StartCoroutine(string)).</summary>
        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_MethodName == methodName); }

        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.m_Routine == routine); }

        public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, c => c == routine); }

        public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }

        /// <summary>Calls the method after time seconds (game time), also while disabled.</summary>
        public void Invoke(string methodName, float time) { StandIn.AddInvoke(this, methodName, time, -1f); }


        public void CancelInvoke() { StandIn.s_Invokes.RemoveAll(i => i.Owner == this); }

        public void CancelInvoke(string methodName) { StandIn.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }

        public bool IsInvoking() { return StandIn.s_Invokes.Exists(i => i.Owner == this); }

        public bool IsInvoking(string methodName) { return StandIn.s_Invokes.Exists(i => i.Owner == this && i.Method == methodName); }

    }
}
