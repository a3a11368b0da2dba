/*
 * Counts chests opened during runs toward a target. RegisterRun subscribes to the run's chest-open
 * relay and UnregisterRun voids that listener. The count lives in _persistentData, so it carries
 * over between runs.
 */
using UnityEngine;

public class OpenChestQuestLogic : BasicQuestLogic
{
    private int _desiredCount;
    private VoidableEventTrigger<IPiece> _eventListener;


    public OpenChestQuestLogic(int count)
    {
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            return _desiredCount <= CurrentCount;
        }
    }

    public int CurrentCount
    {
        get
        {
            return _persistentData != null ? _persistentData.Count : 0;
        }
    }

    public override void RegisterRun(IRun run)
    {
        // Voiding the previous listener prevents two live subscriptions after a repeated
        // registration.
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = new VoidableEventTrigger<IPiece>(OnChestOpen);

        run.GameEventsRelay.OnChestOpen.Register(_eventListener);
    }

    public override void UnregisterRun(IRun run)
    {
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = null;
    }

    private void OnChestOpen(IPiece piece)
    {
        // The IsChest check filters out any piece the relay reports that is not a chest; without
        // persistent data nothing is counted.
        if (_persistentData != null && piece.IsChest)
        {
            _persistentData.Count++;
        }
    }

    public override string ToString()
    {
        return string.Format("Open Chests {0}/{1}", CurrentCount, _desiredCount);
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
