/*
 * A two-life unreactable monster worth 25 XP that can be removed through Vanish.
 */
using UnityEngine;

public class LogicAmbassadorPiece : LogicUnreactableMonster
{
    private const int K_AMBASSADOR_LIFE = 2;
	
	private CEventSlot m_onVanish = new CEventSlot();
	public IEventRegister OnVanish{ get{ return m_onVanish; } }
	
    public LogicAmbassadorPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_AMBASSADOR_LIFE)
    {
	}
	
	public void Vanish()
	{
		// The event fires before the piece is destroyed, so its listeners run first.
		m_onVanish.Trigger();
        Board.DestroyPiece(this);
	}
	
	public override uint XP { get{ return 25; } }
}
