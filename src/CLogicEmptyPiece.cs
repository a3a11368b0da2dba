/// <summary>
/// Placeholder piece for a vacant slot that always ignores damage.
/// </summary>
public class CLogicEmptyPiece : LogicPiece
{
    public CLogicEmptyPiece(PiecePosition pos, ILogicBoard board): base(pos, board)
    {
        IgnoreDamage.Request(this);
    }

    public override bool IsEmpty
    {
        get { return true; }
    }
}
