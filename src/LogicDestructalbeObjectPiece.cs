/// <summary>
/// Abstract base shared by the chest and gold logic pieces. It adds no members to LogicPiece.
/// </summary>
public abstract class LogicDestructalbeObjectPiece : LogicPiece
{
	public LogicDestructalbeObjectPiece (PiecePosition pos, ILogicBoard board) : base(pos, board)
	{
	}
}
