/// <summary>
/// Moon snail that starts with, and caps at, 5 life instead of 4, and is worth 450 XP.
/// </summary>
public class LogicArmoredMoonSnailPiece : LogicMoonSnailPiece
{
    public LogicArmoredMoonSnailPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 5, 5){}

    public override uint XP
	{
        get { return 450; }
    }
}
