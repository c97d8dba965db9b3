// Part of the Unity engine stand-in: coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Resumes on the first frame at which Time.time has moved on by the seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>Resumes at the end of the frame, after every Update and coroutine.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waited on as a nested routine: the coroutine resumes once keepWaiting turns false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    /// <summary>A running coroutine. It may yield null (next frame), WaitForSeconds, WaitForEndOfFrame, a nested IEnumerator
    /// (run in place), a Coroutine (resume when it ends), an AsyncOperation or a CustomYieldInstruction such as WWW.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_Frame;
        bool m_YieldedAtEnd;
        double m_ResumeTime;
        internal bool m_Done;

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.m_GameObject.m_Name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            StandIn.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in StandIn.s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner) && match(c)) c.m_Done = true;
        }

        /// <summary>Runs the routine (and the routines it yields) until it waits or ends.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_Frame = Time.frameCount;
                m_YieldedAtEnd = StandIn.s_AtEndOfFrame;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) m_ResumeTime = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        /// <summary>Whether the wait is over, in the coroutine pass (endOfFrame false) or the end-of-frame pass.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            if (m_Wait is WaitForEndOfFrame) return endOfFrame && (Time.frameCount > m_Frame || !m_YieldedAtEnd);
            if (endOfFrame || Time.frameCount <= m_Frame) return false;
            if (m_Wait is WaitForSeconds) return Time.s_Time >= m_ResumeTime;
            Coroutine other = m_Wait as Coroutine;
            if (other != null) return other.m_Done;
            return true;
        }
    }
}
