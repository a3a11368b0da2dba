/*
 * Moon snail view whose InitPieceLogic override only calls the base setup.
 */
using UnityEngine;

public class MoonSnail : MonsterView<LogicMoonSnailPiece> 
{
    protected override void InitPieceLogic()
	{
		base.InitPieceLogic();
	}
}
