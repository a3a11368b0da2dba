/*
 * Mechanic view bound to LogicVikingMechanicPiece; its InitPieceLogic override only defers to the
 * base.
 */
using UnityEngine;

public class VikingMechanicPiece : CVikingPieceView<LogicVikingMechanicPiece>
{
	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();
	}
}
