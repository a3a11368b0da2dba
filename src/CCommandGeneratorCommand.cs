/*
 * Test command whose activation marks itself used and pushes a new CBasicTestCommand onto the
 * board's game stack, so a command can spawn another command.
 */
using UnityEngine;

public class CCommandGeneratorCommand : CCommand
{
	public CCommandGeneratorCommand( IPiece source, PiecePosition targetPosition, CLogicBoard board)
		: base( source, targetPosition, board, false )
	{
	}
	
	public override void Activate()
	{
		Used = true;
		Board.GameStack.AddCommand( new CBasicTestCommand(null, null, Board) );
	}

	public bool Used
	{
		get;
		private set;
	}
}
