/// <summary>
/// Common base for attacking monsters. Modifiers.Vigor is added to both initial and maximum life.
/// AttackPower sums BaseAttackPower, Modifiers.Fury and every DamageBonus entry, e.g. 2 + 1 + 3 =
/// 6, and AttackHitInfo wraps that value in a default monster hit. WillReact returns true unless a
/// subclass overrides it.
/// </summary>
public abstract class CLogicEnemy : LogicBaseEnemy
{
    public abstract int BaseAttackPower { get; }

    public CLogicEnemy(PiecePosition pos, ILogicBoard board, int life) : this(pos, board, life, life) {
	}
	
	IntValueStack _damageBonus = new IntValueStack();
	
	public CLogicEnemy(PiecePosition pos, ILogicBoard board, int initialLife, int maximumLife) : base(pos, board, initialLife + Modifiers.Vigor, maximumLife + Modifiers.Vigor)
	{
	}
	
	public IValueStack<int> DamageBonus
	{
		get { return _damageBonus; }
	}
	
	public virtual int AttackPower
	{
		get { return BaseAttackPower + Modifiers.Fury + _damageBonus.Sum; }
	}
	
	public IHitInfo AttackHitInfo
	{
		get { return HitInfo.DefaultMonsterHit(AttackPower); }
	}

	public override bool WillReact(IPiece piece)
	{
		return true;
	} 
}
