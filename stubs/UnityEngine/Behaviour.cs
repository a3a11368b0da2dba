// Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_enableCalled;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_gameObject != null && !m_destroyed)
                {
                    SyncState();
                }
            }
        }

        internal override void SyncState()
        {
            bool shouldBeEnabled = m_enabled && !m_destroyed && m_gameObject.m_inScene && m_gameObject.activeInHierarchy;
            if (shouldBeEnabled && !m_enableCalled)
            {
                m_enableCalled = true;
                CallOnEnable();
            }
            else if (!shouldBeEnabled && m_enableCalled)
            {
                m_enableCalled = false;
                CallOnDisable();
            }
        }

        internal virtual void CallOnEnable()
        {
        }

        internal virtual void CallOnDisable()
        {
        }

        internal override void OnRemoved()
        {
            if (m_enableCalled)
            {
                m_enableCalled = false;
                CallOnDisable();
            }
        }
    }
}
