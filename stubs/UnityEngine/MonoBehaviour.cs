// Stand-in for Unity's MonoBehaviour: the script lifecycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private sealed class PendingInvoke
        {
            public MonoBehaviour Target;
            public string MethodName;
            public float Time;
            public int Frame;
        }

        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();

        internal bool m_awakeCalled;
        internal bool m_started;
        private bool m_registered;

        internal static void Register(MonoBehaviour behaviour)
        {
            if (!behaviour.m_registered)
            {
                behaviour.m_registered = true;
                s_behaviours.Add(behaviour);
            }
        }

        internal static void Unregister(MonoBehaviour behaviour)
        {
            if (behaviour.m_registered)
            {
                behaviour.m_registered = false;
                s_behaviours.Remove(behaviour);
            }
            Coroutine.StopAll(behaviour);
            s_invokes.RemoveAll(i => ReferenceEquals(i.Target, behaviour));
        }

        internal static void ClearAll()
        {
            s_behaviours.Clear();
            s_invokes.Clear();
        }

        private LifecycleMethods Methods
        {
            get { return Lifecycle.For(GetType()); }
        }

        internal override void SyncState()
        {
            if (!m_awakeCalled && !m_destroyed && m_gameObject.m_inScene && m_gameObject.activeInHierarchy)
            {
                m_awakeCalled = true;
                Lifecycle.Call(Methods.Awake, this, null);
            }
            base.SyncState();
            if (!m_gameObject.activeInHierarchy)
            {
                Coroutine.StopAll(this);
            }
        }

        internal override void CallOnEnable()
        {
            Lifecycle.Call(Methods.OnEnable, this, null);
        }

        internal override void CallOnDisable()
        {
            Lifecycle.Call(Methods.OnDisable, this, null);
        }

        internal override void OnRemoved()
        {
            base.OnRemoved();
            Coroutine.StopAll(this);
            if (m_awakeCalled)
            {
                Lifecycle.Call(Methods.OnDestroy, this, null);
            }
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (!behaviour.m_destroyed && !behaviour.m_started && behaviour.m_enableCalled)
                {
                    behaviour.m_started = true;
                    IEnumerator routine = Lifecycle.Call(behaviour.Methods.Start, behaviour, null) as IEnumerator;
                    if (routine != null)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunUpdates(bool late)
        {
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (!behaviour.m_destroyed && behaviour.m_started && behaviour.m_enableCalled)
                {
                    LifecycleMethods methods = behaviour.Methods;
                    Lifecycle.Call(late ? methods.LateUpdate : methods.Update, behaviour, null);
                }
            }
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke invoke in s_invokes.ToArray())
            {
                if (invoke.Frame < Time.frameCount && invoke.Time <= Time.time && s_invokes.Remove(invoke) && !invoke.Target.m_destroyed)
                {
                    MethodInfo method = Lifecycle.FindMethod(invoke.Target.GetType(), invoke.MethodName);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + invoke.Target.GetType().Name + "." + invoke.MethodName + " couldn't be called.");
                        continue;
                    }
                    Lifecycle.Call(method, invoke.Target, null);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            PendingInvoke invoke = new PendingInvoke();
            invoke.Target = this;
            invoke.MethodName = methodName;
            invoke.Time = Time.time + time;
            invoke.Frame = Time.frameCount;
            s_invokes.Add(invoke);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Lifecycle.FindMessage(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Lifecycle.Call(method, this, method.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
            return routine == null ? null : Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, c => c.m_methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
