/// <summary>
/// Cell status that deals 1 damage. A piece that enters the cell is hit at once. Before each tick
/// that has player moves, a hit command is queued on the game stack for any non-empty piece on the
/// cell.
/// </summary>
public class PoisonCloud : BaseSlotStatus
{

    internal PoisonCloud(ILogicBoard board, PiecePosition pos)
        : base(board, pos)
    {

    }

    public override void OnPieceEntered(IPiece piece)
    {
        if (piece.IsEmpty)
            return;
        piece.Hit(null, HitInfo.DefaultMonsterHit(1));
    }

    public override void BeforeTick(ITickStats stats)
    {
        if (!stats.HasPlayerMoves)
            return;
        IPiece piece = Board.GetPiece(Position);
        if (piece.IsEmpty)
            return;
        CCommand command = Board.CommandFactory.CreateHitCommand(null, Position, HitInfo.DefaultMonsterHit(1), -1);
        Board.GameStack.AddCommand(command);
    }
}
