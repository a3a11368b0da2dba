/// <summary>
/// Gold bush logic piece with only the inherited gold behavior.
/// </summary>
public class LogicGoldBushPiece : CLogicGoldPiece
{
    public LogicGoldBushPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board)
    {
    }
}
