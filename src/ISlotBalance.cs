/*
 * Weights per piece type; Random picks a type given a set of over-cap types.
 */
using System.Collections.Generic;

public interface ISlotBalance
{
    ISlotBalanceData this[int id] { get; }

    int Count { get; }

    float Weight(PieceUtils.EType piece);
    bool OnlyNull { get; }

    PieceUtils.EType Random(HashSet<PieceUtils.EType> _overCap);
}
