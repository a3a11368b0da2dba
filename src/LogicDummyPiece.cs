/*
 * A two-life unreactable monster with no behaviour of its own, worth 25 XP.
 */
using UnityEngine;

public class LogicDummyPiece : LogicUnreactableMonster
{
    private const int K_DUMMY_LIFE = 2;
	
    public LogicDummyPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_DUMMY_LIFE)
    {
	}
	
	public override uint XP { get{ return 25; } }
}
