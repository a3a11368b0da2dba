/// <summary>
/// Piece factory keyed by a settable Stage, without whole-board generation.
/// </summary>
public interface IOldPieceFactory
{
	int Stage { get; set; }

	IPiece CreateBoss(PiecePosition pos, ILogicBoard board);
	IPiece CreatePiece(PiecePosition pos, ILogicBoard board);
	IPiece CreateEmptyPiece(PiecePosition pos, ILogicBoard board);
}
