/*
 * Answers per-cell balance queries and per-piece cap queries for one level part, using the lists
 * and custom layout of its LevelPartData.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPartLayout : ILevelLayout
{
    private List<BalanceLayoutPattern> _balances;
    private List<PieceCapData> _caps;
    private List<bool> _blocks;
    private CustomLayoutInstance _layout;

    public LevelPartLayout(List<BalanceLayoutPattern> balances, List<PieceCapData> caps,
        CustomLayoutInstance layout, List<bool> blocks)
    {
        _balances = balances;
        _caps = caps;
        _layout = layout;
        _blocks = blocks;
    }

    /// <summary>
    /// Converts y to the full lane index first, then tries the custom layout and then the balance
    /// patterns from last to first, so later patterns win. Failing both, column 0 gets the type
    /// whose value is 1 plus y (real y 2 gives 3), and other cells get EMPTY.
    /// </summary>
    ISlotBalance ILevelLayout.Balance(PiecePosition pos)
    {
        PiecePosition clearPos = new PiecePosition(pos.X, LevelPartData.realY(pos.Y, _blocks));
        if (_layout != null)
        {
            ISlotBalance layoutValue = _layout.Balance(clearPos);
            if (!layoutValue.OnlyNull)
            {
                return layoutValue;
            }
        }

        for (int i = _balances.Count - 1; i >= 0; i--)
        {
            BalanceLayoutPattern pattern = _balances[i];
            if (pattern.PatternValidAt(clearPos) && pattern.Balance != null)
            {
                return pattern.Balance.BuildCapsule();
            }
        }

        if (clearPos.X == 0)
        {
            return new SlotBalanceCapsule((PieceUtils.EType)(1 + clearPos.Y));
        }
        else
        {
            return SlotBalanceCapsule.EMPTY;
        }
    }

    /// <summary>
    /// The first entry for the piece wins; a piece with no entry gets int.MaxValue.
    /// </summary>
    int ILevelLayout.Cap(PieceUtils.EType piece)
    {
        for (int i = 0; i < _caps.Count; i++)
        {
            if (_caps[i].Piece == piece)
            {
                return _caps[i].Cap;
            }
        }
        return int.MaxValue;
    }
}
