/// <summary>
/// Putrid piece that never reacts. Its constructor creates and activates an adjacent attack skill
/// with the AttackHitInfo computed at that moment and the OnAttack slot, and deactivates the skill
/// on death. East, South and North map to the skill's front, below and above slots; West returns a
/// slot this class never fires. It has 1 life and base attack 1, and is worth 180 XP.
/// </summary>
public class LogicPutridPiece : CLogicEnemy, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, IDirectionalAttackPiece
{
	private AdjacentAttackMonsterSkill m_adjacentAttack;
	
	private CEventSlot _untriggeredSlot = new CEventSlot();
	
	public LogicPutridPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 1)
	{
		m_adjacentAttack = new AdjacentAttackMonsterSkill(board, this, AttackHitInfo, _OnAttack);
		m_adjacentAttack.Activate();
		
		Life.OnDeath.Register(() =>
		{
			m_adjacentAttack.Deactivate();
		});
	}

	public IEventRegister OnEastAttack
	{
		get { return m_adjacentAttack.OnFrontAttack; }
	}

	public IEventRegister OnSouthAttack
	{
		get { return m_adjacentAttack.OnBelowAttack; }
	}

	public IEventRegister OnNorthAttack
	{
		get { return m_adjacentAttack.OnAboveAttack; }
	}

	public IEventRegister OnWestAttack
	{
		get { return _untriggeredSlot; }
	}

	public override int BaseAttackPower
	{
		get { return 1; }
	}

	public override bool WillReact(IPiece piece)
	{
		return false;
	}
	public override uint XP
    {
        get { return 180; }
    }
}
