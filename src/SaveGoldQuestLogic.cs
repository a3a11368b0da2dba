/*
 * Checks the party's current gold balance against the target on each read. Nothing is accumulated,
 * so the quest can flip back to incomplete after spending.
 */
using UnityEngine;

public class SaveGoldQuestLogic : BasicQuestLogic
{
    private int _desiredCount;
    public SaveGoldQuestLogic(int count)
    {
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            // With a target of 100, a balance of 100 counts as completed and 99 does not.
            return _desiredCount <= (int)GoldCollected;
        }
    }

    public ulong GoldCollected
    {
        get
        {
            return PartyManager.Party.Economy.Gold;
        }
    }

    public override string ToString()
    {
        return string.Format("Save Gold {0}/{1}", GoldCollected, _desiredCount);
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
