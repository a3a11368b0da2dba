/*
 * Sniper view bound to LogicVikingSniperPiece; its InitPieceLogic override only defers to the
 * base.
 */
using UnityEngine;

public class VikingSniperPiece : CVikingPieceView<LogicVikingSniperPiece>
{
    protected override void InitPieceLogic()
    {
        base.InitPieceLogic();
    }
}
