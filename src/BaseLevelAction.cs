/// <summary>
/// Guards the ILevelAction lifecycle with a playing flag. The subclass Start runs only when the
/// action is idle, and Stop or StopImediatly runs only while it is playing, so repeated calls are
/// ignored. Interface Destroy routes to StopImediatly and interface Stop routes to Stop.
/// RepeatOnRetry defaults to true.
/// </summary>
public abstract class BaseLevelAction : ILevelAction
{
	protected abstract void Start();
    protected abstract void Stop();
    protected abstract void StopImediatly();

    public virtual bool RepeatOnRetry { get { return true; } }

    private bool m_isplaying = false;
    bool ILevelAction.isPlaying { get { return m_isplaying; } }

    void ILevelAction.Start()
    {
        if (!m_isplaying)
        {
            m_isplaying = true;
            Start();
        }
    }

    void ILevelAction.Stop()
    {
        if (m_isplaying)
        {
            m_isplaying = false;
            Stop();
        }
    }

    void ILevelAction.Destroy()
    {
        if (m_isplaying)
        {
            m_isplaying = false;
            StopImediatly();
        }
    }
}
