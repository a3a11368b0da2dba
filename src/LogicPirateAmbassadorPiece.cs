/// <summary>
/// Non-reacting monster with 2 life, worth 25 XP. Vanish fires OnVanish first and then removes the
/// piece from the board.
/// </summary>
public class LogicPirateAmbassadorPiece : LogicUnreactableMonster
{
	CEventSlot m_onVanish = new CEventSlot();

	public LogicPirateAmbassadorPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 2){}

	public IEventRegister OnVanish
	{
	  get { return m_onVanish; }
	}

	public void Vanish()
	{
	 m_onVanish.Trigger();
	 Board.DestroyPiece(this);
	}
	public override uint XP
	{
        get { return 25; }
    }
}
