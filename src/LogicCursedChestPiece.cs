/*
 * A two-life chest that turns into a monster when first damaged. Until then, TakeDamage2 calls
 * Transform and returns 1 without the base damage handling. Transform builds and activates an
 * adjacent-attack skill and an advance-on-player-movement skill, forwards their events to this
 * piece's slots, sets MonsterFase and fires OnTransform. On death, whichever skills exist are
 * deactivated.
 */
using UnityEngine;

public class LogicCursedChestPiece : LogicUnreactableMonster, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, IWalkablePiece, IDirectionalAttackPiece
{
    private AdjacentAttackMonsterSkill _adjacentAttack;
    private AdvanceOnPlayerMovementSkill _movementSkill;
	/// <summary>
	/// Stays false until Transform; the CursedChest view shows the life bar only once it is true.
	/// </summary>
	public bool MonsterFase { get; private set; }
    private CEventSlot _onWalkStep = new CEventSlot();
    private CEventSlot _frontAttack = new CEventSlot();
    private CEventSlot _belowAttack = new CEventSlot();
    private CEventSlot _aboveAttack = new CEventSlot();
	private CEventSlot _onTransform = new CEventSlot();
	/// <summary>
	/// Backs OnWestAttack; this class never triggers it.
	/// </summary>
	private CEventSlot _untriggeredSlot = new CEventSlot();
	
    private const int K_INITIAL_LIFE = 2;
	
	public LogicCursedChestPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_INITIAL_LIFE)
    {
		Life.OnDeath.Register(DeactivationsOnDeath);
	}

    public IEventRegister OnWalkStep
    {
        get { return _onWalkStep; }
    }

    public IEventRegister OnEastAttack
    {
        get { return _frontAttack; }
    }

    public IEventRegister OnSouthAttack
    {
        get { return _belowAttack; }
    }

    public IEventRegister OnNorthAttack
    {
        get { return _aboveAttack; }
    }

    public IEventRegister OnWestAttack
    {
        get { return _untriggeredSlot; }
    }
	
	public override int BaseAttackPower
	{
		get { return 1; }
	}
	
	public IEventRegister OnTransform
	{
		get { return _onTransform; }
	}
	protected override int TakeDamage2(IPiece source, IHitInfo hit)
	{
		if(MonsterFase)
		{
			return base.TakeDamage2(source, hit);
		}
		else
		{
			Transform();
			return 1;
		}
	}
	
	void Transform()
	{
		// Stops the skills from being built and registered a second time.
		if(MonsterFase)
		{
			return;
		}
		
		_adjacentAttack = new AdjacentAttackMonsterSkill(Board, this, AttackHitInfo, _OnAttack);
		// The advance step is allowed only on ticks where the adjacent attack was not used.
		_movementSkill = new AdvanceOnPlayerMovementSkill(Board, this, AttackHitInfo, tick => !_adjacentAttack.Used, 1);
		_adjacentAttack.OnAboveAttack.Register(_aboveAttack);
		_adjacentAttack.OnBelowAttack.Register(_belowAttack);
		_adjacentAttack.OnFrontAttack.Register(_frontAttack);
		_movementSkill.OnWalkStep.Register(_onWalkStep);
		_movementSkill.OnAttack.Register(_OnAttack);
		_adjacentAttack.Activate();
		_movementSkill.Activate();
		MonsterFase = true;
		
		_onTransform.Trigger();
	}
	
	void DeactivationsOnDeath()
	{
		// The null checks cover a death before any transformation, when neither skill exists.
		if(_adjacentAttack != null)
		{
			_adjacentAttack.Deactivate();
		}

		if(_movementSkill != null)
		{
			_movementSkill.Deactivate();
		}
	}
	
	public override uint XP { get{ return 300; } }
}
