/*
 * Board view for an empty slot: no setup, one-frame demonstration.
 */
using System.Collections;

public class CEmptyPiece : PieceView<CLogicEmptyPiece>
{
    protected override void InitPieceLogic()
    {
    }

    protected override IEnumerator PieceDemonstration()
    {
        yield return null;
    }
}
