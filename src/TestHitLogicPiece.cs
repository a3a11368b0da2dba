/// <summary>
/// Hit-test piece with effectively unlimited life that sums the power its life component reports.
/// </summary>
public class TestHitLogicPiece : LogicPiece
{
    public TestHitLogicPiece(PiecePosition pos, ILogicBoard board): base(pos, board, int.MaxValue)
    {
        DamageTaken = 0;

        Life.OnHitTaken.Register((power => DamageTaken += power));
    }

    public int DamageTaken { get; private set; }
}
