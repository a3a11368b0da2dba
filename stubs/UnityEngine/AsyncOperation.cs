// Stand-in for Unity's AsyncOperation: a scene load finished by a later StandIn.RunFrame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_isDone;
        internal float m_progress;
        private bool m_allowSceneActivation = true;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_progress; }
        }

        public bool allowSceneActivation
        {
            get { return m_allowSceneActivation; }
            set { m_allowSceneActivation = value; }
        }

        /// <summary>
        /// A handler added after Complete never runs here; Unity calls it at once.
        /// </summary>
        public event System.Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}
