/*
 * Minimal test command: Activate only sets Used to true, letting a check confirm it ran.
 */
using UnityEngine;

public class CBasicTestCommand : CCommand
{
	public CBasicTestCommand( IPiece source, PiecePosition targetPosition, CLogicBoard board)
		: base( source, targetPosition, board, false )
	{
	}
	
	public override void Activate()
	{
		Used = true;
	}

	public bool Used
	{
		get;
		private set;
	}
}
