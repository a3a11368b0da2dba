/*
 * Base for objective conditions. ICondition.Init binds the condition to a run, finishing any
 * earlier run first, then calls the subclass's Register. Finish calls Unregister and clears the
 * run, which is what IsActive reports. Subclasses call TriggerProgressChanged whenever their state
 * moves.
 */
using UnityEngine;

public abstract class BaseCondition : ICondition {

	public abstract void Reset();
    public abstract void TakeSnapshot();
    public abstract void RevertToSnapshot();
    public abstract void Register(IRun run);//활성화.
    public abstract void Unregister(IRun run);//RUN 이 끝나면 정지

    public abstract bool Completed { get; }
    public abstract string ExplanationCode { get; }
    public abstract string ProgressCode { get; }

    IRun _run;

    CEventSlot _onProgressChanged = new CEventSlot();
    CEventSlot _onCompletion = new CEventSlot();
    protected BaseCondition()
    {

    }

    void ICondition.Init(IRun run)
    {
        if (_run != null)
            ((ICondition)this).Finish();

        _run = run;
        Register(_run);
    }

    void ICondition.Finish()
    {
        if (_run != null)
            this.Unregister(_run);
        _run = null;
    }

    public IEventRegister OnProgressChanged { get { return _onProgressChanged; } }
    public IEventRegister OnCompletion { get { return _onCompletion; } }

    /// <summary>
    /// Fires the progress slot first. The completion slot fires on every call made while Completed
    /// holds, not just the first one.
    /// </summary>
    protected void TriggerProgressChanged()
    {
        _onProgressChanged.Trigger();
        if (this.Completed)
            _onCompletion.Trigger();
    }

    public bool IsActive
    {
        get { return _run != null; }
    }
}
