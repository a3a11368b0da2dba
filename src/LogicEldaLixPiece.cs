/// <summary>
/// EldaLix monster. It passes 3 to the base constructor and is worth 350 XP. Its adjacent-attack
/// skill is started in the constructor and stopped on death. The skill's front, below and above
/// events map to east, south and north. The west event has a slot that is never triggered.
/// </summary>
public class LogicEldaLixPiece : LogicUnreactableMonster, IDirectionalAttackPiece
{
	private EldaLixAttackMonsterSkill m_adjacentAttack;
	
	public LogicEldaLixPiece (PiecePosition pos, ILogicBoard board) : base(pos, board, 3)
	{
		m_adjacentAttack = new EldaLixAttackMonsterSkill(board, this, _OnAttack);
		m_adjacentAttack.Activate();
		Life.OnDeath.Register(DeactivationsOnDeath);
	}
	
	public override uint XP
	{
		get{ return 350; }
	}
	
	public IEventRegister OnEastAttack{ get{ return m_adjacentAttack.OnFrontAttack; } }
	public IEventRegister OnSouthAttack{ get{ return m_adjacentAttack.OnBelowAttack; } }
	public IEventRegister OnNorthAttack{ get{ return m_adjacentAttack.OnAboveAttack; } }
	public IEventRegister OnWestAttack{ get{ return _untriggeredSlot; } }
	
	CEventSlot _untriggeredSlot = new CEventSlot();
	
	private void DeactivationsOnDeath()
	{
		m_adjacentAttack.Deactivate();
	}
}
