/*
 * Counts down over game ticks in which a given event fired at least once, then raises
 * OnExpiration. Start hooks Fill onto the event and TickEnd onto the board's post-tick event. Fill
 * only sets a flag, and TickEnd turns that flag into at most one decrement per tick.
 */
using UnityEngine;

/// <summary>
/// Duration of a certain count of ticks
/// </summary>
class CountTickTriggerDuration : IStartableDuration
{
    public CountTickTriggerDuration(ILogicBoard board, IEventRegister evnt, int count)
    {
        _board = board;
        _count = count;

        _event = evnt;
    }

    private bool _started;
    private CEventSlot _onExpiration = new CEventSlot();
    private IEventRegister _event;
    private ILogicBoard _board;

    private bool _triggered;
    private int _count;

    public IEventRegister OnExpiration
    {
        get { return _onExpiration; }
    }

    public bool IsStarted
    {
        get { return _started; }
    }

    public void Start()
    {
        if (_started) return;

        _event.Register(Fill);
        _board.GameStack.Events.BeforeTick.Register(TickBegin);
        _board.GameStack.Events.OnPosTick.Register(TickEnd);

        _started = true;
    }

    private void TickBegin()
    {
    }
    private void TickEnd()
    {
        if (!IsExpired)
        {
            // Several firings in one tick still count once; with count 2, firing twice in tick 1
            // and once in tick 3 expires at the end of tick 3.
            if (_triggered) _count--;
            if (IsExpired)
            {
                Clear();
                _onExpiration.Trigger();
            }
        }
        _triggered = false;
    }

    public void Fill()
    {
        _triggered = true;
    }

    private void Clear()
    {
        _event.Unregister(Fill);
        _board.GameStack.Events.BeforeTick.Unregister(TickBegin);
        _board.GameStack.Events.OnPosTick.Unregister(TickEnd);
    }

    public void ForceExpiration()
    {
        if (!IsExpired)
        {
            _count = 0;
            Clear();
            _onExpiration.Trigger();
        }
    }


    public bool IsExpired
    {
        // A count of 0 or less at construction reads as expired at once, so TickEnd never raises
        // OnExpiration.
        get { return _count <= 0; }
    }

    public string SuccinctTextCode
    {
        get { return "<Last " + _count; }
    }
}
