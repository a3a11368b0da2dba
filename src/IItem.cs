/*
 * A usable item with a sell price, a quick use flag, board targeting lists, and use at chosen
 * positions.
 */
using System.Collections.Generic;

public interface IItem {
    bool IsEmpty { get; }
    uint SellPrice { get; }
    bool QuickUse { get; }

    bool Use(ILogicBoard board, params PiecePosition[] positions);
    List<PiecePosition> ValidPositions(ILogicBoard board);
    List<PiecePosition> SecondValidPositions(ILogicBoard board);
    void RemoveFocus();
}
