public class DelayAction : BaseLevelAction
{
    private ILevelAction m_actionToDelay;
    private float m_startDelay;
    private float m_stopDelay;

    public DelayAction(ILevelAction actionToDelay, float startDelay, float stopDelay)
    {
        m_actionToDelay = actionToDelay;
        m_startDelay = startDelay;
        m_stopDelay = stopDelay;
    }

    protected sealed override void Start()
    {
        m_actionToDelay.Start();
    }

    protected sealed override void Stop()
    {
        m_actionToDelay.Stop();
    }

    protected sealed override void StopImediatly()
    {
        m_actionToDelay.Destroy();
    }

    public override string ToString()
    {
        return string.Format("[Delay:{0},{1},{2}]", m_startDelay, m_stopDelay, m_actionToDelay);
    }
}
