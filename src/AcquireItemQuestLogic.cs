/*
 * Quest condition met once the item is in the backpack. It checks this each time IsCompleted is
 * read rather than reacting to events, so no Start or Stop wiring is needed.
 */
using UnityEngine;

public class AcquireItemQuestLogic : BasicQuestLogic
{
    private IItem _item;

    public AcquireItemQuestLogic(IItem item)
    {
        _item = item;
    }

    public override bool IsCompleted
    {
        get
        {
            IVikingParty party = PartyManager.Party;
            IBackPack pack = Backpack.Instance;

            //Return true if inventory contains the item
            return pack.Contains(_item);
        }
    }

    public override string ToString()
    {
        return string.Format("Acquire Item {0}", _item);
    }

    public override string Description
    {
        get
        {
            return base.Description + "&" + _item.ToString();
        }
    }
}
