/*
 * Wraps another level action and forwards its Start and Stop after fixed delays. The delays run as
 * coroutines on the Guaranteed<CBoard> instance. An immediate stop destroys the wrapped action at
 * once without waiting.
 */
using System;
using System.Collections;
using UnityEngine;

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
        Guaranteed<CBoard>.Instance.StartCoroutine(Delayed(m_startDelay, m_actionToDelay.Start));
    }

    protected sealed override void Stop()
    {
        Guaranteed<CBoard>.Instance.StartCoroutine(Delayed(m_stopDelay, m_actionToDelay.Stop));
    }

    /// <summary>
    /// Waits the given number of seconds using WaitForSeconds, then invokes the forwarded Start or
    /// Stop. A delay of zero still defers the call by one yield.
    /// </summary>
    private IEnumerator Delayed(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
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
