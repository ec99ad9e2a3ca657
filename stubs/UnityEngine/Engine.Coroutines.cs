// Stand-in for Unity's coroutine scheduler (not a Unity API): steps the coroutines in the frame phases Unity uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal Engine.WaitKind m_Wait;
        internal int m_ReadyFrame;
        internal double m_ResumeTime;
        internal object m_WaitFor;
        internal bool m_Done;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    internal static partial class Engine
    {
        internal enum WaitKind { NextFrame, Seconds, FixedUpdate, EndOfFrame, Child, Async }

        internal enum Phase { Idle, Start, Fixed, Update, Late, EndOfFrame }

        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static Phase s_Phase = Phase.Idle;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.IsAlive || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName)
        {
            MethodInfo mi = null;
            for (var t = owner.GetType(); t != null && mi == null; t = t.BaseType)
                mi = t.GetMethod(methodName, MessageFlags, null, Type.EmptyTypes, null);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)mi.Invoke(owner, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            return StartCoroutine(owner, routine);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        private static void Advance(Coroutine co)
        {
            if (co.m_Done) return;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            Wait(co, co.m_Routine.Current);
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            var waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (var w in waiters)
                if (!w.m_Done && w.m_Owner.IsAlive) Advance(w);
        }

        private static void Wait(Coroutine co, object current)
        {
            co.m_WaitFor = null;
            co.m_Wait = WaitKind.NextFrame;
            co.m_ReadyFrame = s_FrameCount + 1;
            if (current == null) return;
            var seconds = current as WaitForSeconds;
            if (seconds != null)
            {
                co.m_Wait = WaitKind.Seconds;
                co.m_ResumeTime = s_Time + seconds.m_Seconds;
                return;
            }
            if (current is WaitForEndOfFrame)
            {
                co.m_Wait = WaitKind.EndOfFrame;
                if (s_Phase != Phase.Idle && s_Phase < Phase.EndOfFrame) co.m_ReadyFrame = s_FrameCount;
                return;
            }
            if (current is WaitForFixedUpdate)
            {
                co.m_Wait = WaitKind.FixedUpdate;
                return;
            }
            var op = current as AsyncOperation;
            if (op != null)
            {
                co.m_Wait = WaitKind.Async;
                co.m_WaitFor = op;
                return;
            }
            var child = current as Coroutine;
            if (child == null)
            {
                var nested = current as IEnumerator;
                if (nested != null) child = StartCoroutine(co.m_Owner, nested);
            }
            if (child != null && !child.m_Done)
            {
                co.m_Wait = WaitKind.Child;
                co.m_WaitFor = child;
                child.m_Waiters.Add(co);
            }
        }

        /// <summary>Resumes the coroutines whose wait ends in this phase of the frame.</summary>
        internal static void RunCoroutines(Phase phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!co.m_Owner.IsAlive || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_ReadyFrame > s_FrameCount) continue;
                bool resume;
                switch (co.m_Wait)
                {
                    case WaitKind.NextFrame: resume = phase == Phase.Update; break;
                    case WaitKind.Seconds: resume = phase == Phase.Update && s_Time >= co.m_ResumeTime; break;
                    case WaitKind.Async: resume = phase == Phase.Update && ((AsyncOperation)co.m_WaitFor).isDone; break;
                    case WaitKind.FixedUpdate: resume = phase == Phase.Fixed; break;
                    case WaitKind.EndOfFrame: resume = phase == Phase.EndOfFrame; break;
                    default: resume = false; break;
                }
                if (resume) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static void ResetCoroutines()
        {
            foreach (var co in s_Coroutines) co.m_Done = true;
            s_Coroutines.Clear();
        }
    }
}
