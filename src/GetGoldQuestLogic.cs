/*
 * Counts gold earned while the quest runs and compares that count with the target. Each positive
 * change reported by the party economy's gold event is added to the persistent count. Start
 * subscribes a voidable listener, Stop voids it, and the count carries across restarts via
 * _persistentData.
 */
using UnityEngine;

public class GetGoldQuestLogic : BasicQuestLogic
{
    private int _desiredCount;
    private VoidableEventTrigger<int> _eventListener;

    public GetGoldQuestLogic(int count)
    {
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            return _desiredCount <= GoldCollected;
        }
    }

    public int GoldCollected
    {
        get
        {
            return _persistentData != null ? _persistentData.Count : 0;
        }
    }

    public override void Start()
    {
        // Voiding the old listener before creating a new one keeps a repeated Start from
        // double-counting.
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = new VoidableEventTrigger<int>(OnGoldValueChanged);

        IVikingParty party = PartyManager.Party;

        party.Economy.OnGoldValueChanged.Register(_eventListener);
    }

    public override void Stop()
    {
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = null;
    }

    private void OnGoldValueChanged(int change)
    { 
        // Losses do not reduce progress: +20 followed by -30 leaves the count at 20.
        if (_persistentData != null && change > 0)
        {
            _persistentData.Count += change;
        }
    }

    public override string ToString()
    {
        return string.Format("Get Gold {0}/{1}", GoldCollected, _desiredCount);
    }

    public override string Description
    {
        get
        {
            return base.Description + "&<" + _desiredCount + ">";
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
