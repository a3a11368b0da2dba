/*
 * Completes when any viking in the party pool has reached the target level, optionally only
 * vikings of the class mapped from the piece type. It reads the pool on each check, so no events
 * are needed.
 */
using System.Collections.Generic;

public class VikingLevelUpQuestLogic : BasicQuestLogic
{
    private int _desiredLevel;
    private PieceUtils.EType? _pieceType;

    public VikingLevelUpQuestLogic(PieceUtils.EType? pieceType, int level)
    {
        _pieceType = pieceType;
        _desiredLevel = level;
    }

    public override bool IsCompleted
    {
        get
        {
            IVikingParty party = PartyManager.Party;

            List<IVikingData> datas = party.Pool;

            for (int i = 0; i < datas.Count; ++i)
            {
                IVikingData data = datas[i];

                // Level is checked first, then class; the first viking passing both ends the
                // search with true.
                if (data.CalculateLevel() >= _desiredLevel)
                {
                    if (_pieceType != null && !PieceUtils.GetVikingClass(_pieceType.Value).Equals(data.GetVikingClass()))
                    {
                        continue;
                    }

                    return true;
                }                
            }

            return false;
        }
    }

    public override string ToString()
    {
        return string.Format("Reach Level {0} with {1}", _desiredLevel, _pieceType != null ?  _pieceType.ToString() : "Any Viking");
    }

    public override string Description
    {
        get
        {
            // When no piece type is set, the description reuses the hire quest's any-viking key,
            // then appends the level in angle brackets.
            return base.Description + "&" + (_pieceType != null ?  _pieceType.ToString() : "HireVikingQuestLogic_ANY_VIKING")
                + "&<" + _desiredLevel + ">";
        }
    }


    public override int Total
    {
        get
        {
            return _desiredLevel;
        }
    }
}
