/*
 * Compares the party's current fuel balance with the target on each read, so spending can undo
 * progress. No events are used and no count is stored.
 */
using UnityEngine;

public class SaveFuelQuestLogic : BasicQuestLogic
{
    private int _desiredCount;

    public SaveFuelQuestLogic(int count)
    {
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            // With a target of 50, holding 60 fuel completes it, and spending down to 40 makes it
            // incomplete again.
            return _desiredCount <= (int)FuelCollected;
        }
    }

    public ulong FuelCollected
    {
        get
        {
            return PartyManager.Party.Economy.Fuel;
        }
    }

    public override string ToString()
    {
        return string.Format("Save Fuel {0}/{1}", FuelCollected, _desiredCount);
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
