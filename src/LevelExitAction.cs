    /// <summary>
    /// Level action that registers itself as an exit semaphore with the current guide, under an id
    /// and an animator bool name, and removes that registration on Stop or Destroy. It has no
    /// playing guard, so repeated Start or Stop calls repeat the registration or removal. When
    /// there is no guide, that step is skipped, but the playing flag still changes.
    /// </summary>
    public class LevelExitAction : ILevelAction
    {
        private int m_id;
        private string m_animBool;

        public LevelExitAction(int id, string animBool)
        {
            m_id = id;
            m_animBool = animBool;
        }

        private bool m_isplaying = false;
        bool ILevelAction.isPlaying { get { return m_isplaying; } }

        void ILevelAction.Start()
        {
            IBoardGuideLines guide = GameScenarioManager.Current.Guide;
            if (guide != null)
            {
                guide.AddExitSemaphore(m_id, m_animBool, this);
            }
            m_isplaying = true;
        }

        void ILevelAction.Stop()
        {
            Stop();
        }

        void ILevelAction.Destroy()
        {
            Stop();
        }

        public bool RepeatOnRetry { get { return true; } }

        private void Stop()
        {
            IBoardGuideLines guide = GameScenarioManager.Current.Guide;
            if (guide != null)
            {
                guide.RemoveExitSemaphore(m_id, m_animBool, this);
            }
            m_isplaying = false;
        }

        public override string ToString()
        {
            return string.Format("[LevelExit[{0}].{1}]", m_id, m_animBool);
        }
    }
