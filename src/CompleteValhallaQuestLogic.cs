/*
 * Tracks the best Valhalla rank cleared and completes when a rank at or above the target is
 * reported. Rank events arrive through one static slot shared by every instance, so triggering
 * RankClear reaches each started instance. Start subscribes a voidable listener and Stop voids it,
 * while the best rank lives in _persistentData.
 */
using UnityEngine;

public class CompleteValhallaQuestLogic : BasicQuestLogic
{
    private bool _isCompleted;
    private int _desiredCount;
    private VoidableEventTrigger<int> _eventListener;

    private static readonly CEventSlot<int> _onRankClear = new CEventSlot<int>();

    public IEventTrigger<int> RankClear
    {
        get
        {
            return _onRankClear;
        }
    }

    public CompleteValhallaQuestLogic(int count)
    {
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            return _isCompleted || CurrentCount >= _desiredCount;
        }
    }

    public int CurrentCount
    {
        get
        {
            return _persistentData != null ? _persistentData.Count : 0;
        }
    }

    public override void Start()
    {
        // Voiding the old listener first keeps a repeated Start from leaving two live
        // subscriptions.
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = new VoidableEventTrigger<int>(OnRankClear);

        _onRankClear.Register(_eventListener);
    }

    public override void Stop()
    {
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = null;
    }

    private void OnRankClear(int rank)
    {
        // Keeps the highest rank seen: with a stored 4, a report of 2 leaves 4 and a report of 6
        // stores 6.
        _persistentData.Count = Mathf.Max(rank, CurrentCount);

        if (rank >= _desiredCount)
        {
            _isCompleted = true;
        }
    }

    public override string ToString()
    {
        return string.Format("Complete Valhalla Rank Greater then {0}", _desiredCount);
    }

    public override string Description
    {
        get
        {
            return base.Description + "&<" + _desiredCount;
        }
    }

    public override int Total
    {
        get
        {
            return _desiredCount;
        }
    }

}
