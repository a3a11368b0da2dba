// Stand-in for Unity's Coroutine and its scheduler: a routine resumed once a frame after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_waitFor;
        private float m_resumeTime;
        private int m_stepFrame;
        internal bool m_done;

        private Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_routine = routine;
            coroutine.m_methodName = methodName;
            coroutine.m_stack.Push(routine);
            s_running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in s_running.ToArray())
            {
                if (ReferenceEquals(coroutine.m_owner, owner) && match(coroutine))
                {
                    coroutine.Finish();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void ClearAll()
        {
            foreach (Coroutine coroutine in s_running)
            {
                coroutine.m_done = true;
            }
            s_running.Clear();
        }

        internal static void ResumeAll()
        {
            foreach (Coroutine coroutine in s_running.ToArray())
            {
                if (!coroutine.m_done && coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }
        }

        private void Finish()
        {
            m_done = true;
            m_stack.Clear();
            s_running.Remove(this);
        }

        private bool IsReady()
        {
            if (m_stepFrame >= Time.frameCount)
            {
                return false;
            }
            if (m_waitFor is WaitForSeconds)
            {
                return Time.time >= m_resumeTime;
            }
            Coroutine other = m_waitFor as Coroutine;
            if (other != null)
            {
                return other.m_done;
            }
            AsyncOperation operation = m_waitFor as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            // Every other yielded object, null included, resumes on a later frame here, whereas
            // Unity resumes WaitForEndOfFrame at the end of the current frame and
            // WaitForFixedUpdate after a physics step.
            return true;
        }

        private void Step()
        {
            m_stepFrame = Time.frameCount;
            m_waitFor = null;
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_waitFor = current;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    m_resumeTime = Time.time + wait.m_seconds;
                }
                return;
            }
            Finish();
            foreach (Coroutine waiting in s_running.ToArray())
            {
                if (!waiting.m_done && ReferenceEquals(waiting.m_waitFor, this))
                {
                    waiting.Step();
                }
            }
        }
    }
}
