/*
 * Placeholder view that accepts any logic type and does nothing on init or in its demonstration.
 */
using System;
using System.Collections;
using UnityEngine;

public class COutOfBoardPiece : PieceView
{
	public override bool Compatible(Type t)
	{
		return true;
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		yield return null;
	}
	
	protected override void InitPieceLogic() 
	{
	}
}
