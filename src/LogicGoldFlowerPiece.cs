/// <summary>
/// Gold flower logic piece with only the inherited gold behavior.
/// </summary>
public class LogicGoldFlowerPiece : CLogicGoldPiece
{
	public LogicGoldFlowerPiece(PiecePosition pos, ILogicBoard board) : base(pos, board)
    {
    }
}
