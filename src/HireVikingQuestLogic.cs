/*
 * Completes when the party pool already holds a viking of the required class, or any viking at all
 * when no piece type is set. It checks the current pool on each read rather than counting hire
 * events.
 */
using System.Collections.Generic;

public class HireVikingQuestLogic : BasicQuestLogic
{
    private PieceUtils.EType? _pieceType;

    public HireVikingQuestLogic(PieceUtils.EType? pieceType)
    {
        _pieceType = pieceType;
    }

    public override bool IsCompleted
    {
        get
        {
            IVikingParty party = PartyManager.Party;

            List<IVikingData> datas = party.Pool;

            //Return true if must find an Assassin, Warrior or Archer and in the pool there are one.
            for (int i = 0; i < datas.Count; ++i)
            {
                IVikingData data = datas[i];

                // The piece type is mapped to a viking class before comparing. Vikings that don't
                // match are skipped, and the first match ends the search with true.
                if (_pieceType != null && !PieceUtils.GetVikingClass(_pieceType.Value).Equals(data.GetVikingClass()))
                {
                    continue;
                }

                return true;
            }

            return false;
        }
    }

    public override string ToString()
    {
        return string.Format("Hire {0} -> ", _pieceType != null ?  _pieceType.ToString() : "Any Viking");
    }

    public override string Description
    {
        get
        {
            return base.Description + "&" + (_pieceType != null ?  _pieceType.ToString() : "HireVikingQuestLogic_ANY_VIKING");
        }
    }
}
