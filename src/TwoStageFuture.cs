/*
 * Futures that resolve in two steps. CompleteWarning marks the warned stage and calls every
 * warning callback with the delay; ForceComplete then marks completion and calls every completion
 * callback. The generic form carries a result value through both stages. The permission variant
 * adds one predicate that decides whether a given result may close.
 */
using System;
using System.Collections.Generic;
using GALLAVEL;

class TwoStageFuture : IDelayedFuture, IFutureBase
{
    private bool m_isWarned = false;

    public bool IsWarned
    {
        get{ return m_isWarned; }
    }

    private bool m_isComplete = false;

    public bool IsComplete
    {
        get{ return m_isComplete; }
    }

    private List<Action<float>> m_warningActions = new List<Action<float>>();

    /// <summary>
    /// Assigning this property appends a listener instead of replacing one, so several callers can
    /// each subscribe with =. Listeners added after a stage has fired are not called for that
    /// stage.
    /// </summary>
    public Action<float> OnCompletionWarning
    {
        set{ m_warningActions.Add(value); }
    }

    private List<Action> m_completeAction = new List<Action>();

    public Action OnCompletion
    {
        set{ m_completeAction.Add(value); }
    }

    public void CompleteWarning(float time)
    {
        m_isWarned = true;
        foreach (var warning in m_warningActions)
        {
            warning(time);
        }
    }

    public void ForceComplete()
    {
        m_isComplete = true;
        foreach(var complete in m_completeAction)
        {
            complete();
        }
    }
}

public class TwoStageFutureWithPermission<T> : TwoStageFuture<T>
{
    private Func<T, bool> m_warningCanClose = null;

    public Func<T,bool> OnWarningCanClose
    {
        set{ m_warningCanClose = value; }
    }

    /// <summary>
    /// With no predicate registered, every result is allowed; otherwise the predicate's answer is
    /// returned as is.
    /// </summary>
    public bool CanClose(T t)
    {
        if( m_warningCanClose == null)
        {
            return true;
        }

        bool canClose = m_warningCanClose(t);
        return canClose;
    }
}

public class TwoStageFuture<T> : IDelayedFuture<T>, IFutureBase
{
    private bool m_isWarned = false;

    public bool IsWarned
    {
        get{ return m_isWarned; }
    }

    private bool m_isComplete = false;

    public bool IsComplete
    {
        get{ return m_isComplete; }
    }

    private List<Action<T, float>> m_warningActions = new List<Action<T, float>>();

    public Action<T, float> OnCompletionWarning
    {
        set{ m_warningActions.Add(value); }
    }

    private List<Action<T>> m_completeAction = new List<Action<T>>();

    public Action<T> OnCompletion
    {
        set{ m_completeAction.Add(value); }
    }

    public void CompleteWarning(T t, float time)
    {
        m_isWarned = true;
        foreach (var warning in m_warningActions)
        {
            warning(t, time);
        }
    }

    /// <summary>
    /// Neither stage checks its flag, so calling it again runs all listeners again.
    /// </summary>
    public void ForceComplete(T t)
    {
        m_isComplete = true;
        foreach(var complete in m_completeAction)
        {
            complete(t);
        }
    }
}
