/*
 * Chest balance lookup by chest type, by id, or for the treasure snail; each balance rolls a list
 * of drops.
 */
using System.Collections.Generic;

public interface IChestBalanceCollection {
    IChestBalance TreasureSnailBalance { get; }
    IChestBalance GetBalance(PieceUtils.EType chest);
    IChestBalance GetBalance(int id);
}

public interface IChestBalance {
    List<IDrop> RandomDrop();
}
