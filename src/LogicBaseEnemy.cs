/// <summary>
/// Root for monster pieces; IsMonster is sealed to true. When the life component reports death, it
/// sends XP, position and name to XpAcumulator. Each hit sends ten times the hit value, so a hit of
/// 3 reports 30. Subclasses trigger the protected _OnAttack slot, which is exposed as OnAttack.
/// </summary>
public abstract class LogicBaseEnemy : LogicPiece, ILogicLifePiece {
    public abstract uint XP { get; }
    
    public LogicBaseEnemy(PiecePosition pos, ILogicBoard board, int life) : this(pos, board, life, life) {
	}
	
	protected CEventSlot _OnAttack = new CEventSlot();
	
	public LogicBaseEnemy(PiecePosition pos, ILogicBoard board, int initialLife, int maxLife) : base (pos, board, initialLife, maxLife) {
	    _lifeComponent.OnDeath.Register(OnDeath);
	    _lifeComponent.OnHitTaken.Register(OnHit);
	}
	
	public sealed override bool IsMonster {
		get { return true; }
	}

	void OnDeath()
	{
	    XpAcumulator.NotifyMonsterDeath(XP, Position, ToString());
	}
	void OnHit(int hit)
	{
	    XpAcumulator.NotifyMonsterHit(10 * hit, Position, ToString());
	}

	public IEventRegister OnAttack
	{
		get { return _OnAttack; }
	}
}
