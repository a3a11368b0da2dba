/*
 * A boss snail whose defeat is tracked in a static pool shared by every instance. Each instance
 * starts with at most 8 life minus Modifiers.Vigor and can drain at most 8 from GLOBAL_LIFE.
 * Emptying the pool triggers the board's boss death and hits every other non-Viking, non-empty
 * piece. Losing only this instance's life makes it escape instead. Between hits, a nine-tick
 * countdown drives a warning and then a beast attack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogicBeastSnailPiece : LogicUnreactableMonster
{
	/// <summary>
	/// Static, so the value carries over to later instances until it is reassigned.
	/// </summary>
	public static int GLOBAL_LIFE = 40;
	public static PiecePosition LAST_BOSS_POSITION = PiecePosition.Null;
	
	
	private int _totalDamage = 0;
	private int currentDelay;

    private CEventSlot _onTellBegin = new CEventSlot();
    private CEventSlot _onTellEnd = new CEventSlot();
	private CEventSlot _onEscape = new CEventSlot();
	private CEventSlot _onRealDeath = new CEventSlot();
	private CEventSlot<PiecePosition> _onTargetHit = new CEventSlot<PiecePosition>();

    protected int MinDelay
    {
        get { return 9; }
    }

    protected int MaxDelay
    {
        get { return 9; }
    }
	
	public LogicBeastSnailPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, Mathf.Min(8, GLOBAL_LIFE) - Modifiers.Vigor)
    {
		LAST_BOSS_POSITION = pos;
		
		Life.OnHitTaken.Register(OnHitTakenLogic);
		
		if(Board != null)
		{
	        Board.GameStack.Events.OnPosTick.Register(new ConditionalEventListener<ITickStats>(OnTurnEnd, () => Life.IsAlive));
		}
		else
		{
			Debug.LogError("Fake Beast Snail Piece, IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
		}
		
		Reset();
    }

    public IEventRegister OnTellBegin
    {
        get { return _onTellBegin; }
    }

    public IEventRegister OnTellEnd
    {
        get { return _onTellEnd; }
    }
	
	public IEventRegister OnEscape
	{
		get { return _onEscape; }
	}
	
	public IEventRegister OnRealDeath
	{
		get { return _onRealDeath; }
	}
	
	public IEventRegister<PiecePosition> OnTargetHit
	{
		get { return _onTargetHit; }
	}

    public override int AttackPower
    {
        get { return 99; }
    }
	
	public override bool IsBoss
	{
		get { return true; }
	}

    public int NextAttack
    {
        get  { return currentDelay; }
    }

    void Reset()
    {
        _onTellEnd.Trigger();
        // Min and max are both 9 and the int overload of Random.Range excludes its upper bound, so
        // the delay is always 9.
        currentDelay = UnityEngine.Random.Range(MinDelay, MaxDelay + 1);
    }
	
	void OnHitTakenLogic(int hit)
	{
		// Hits taken while attacking is blocked do not count towards the pool.
		if(!CanAttack.Free)
		{
			return;
		}
		
		// Example: with GLOBAL_LIFE at 40 and 6 damage already taken, a hit of 3 counts as 2,
		// leaving 8 taken and GLOBAL_LIFE at 38.
		int damage = Mathf.Min(hit, 8 - _totalDamage);
		Debug.LogError(string.Empty + damage + " " + hit + " " + 8 + " " + _totalDamage + " " + GLOBAL_LIFE);
		_totalDamage += damage;
		GLOBAL_LIFE -= damage;
		
		if(GLOBAL_LIFE <= 0)
		{
			Debug.LogWarning("Try TriggerBossDeath");
			CBoard.EventBroadcaster.TriggerBossDeath();
			_onRealDeath.Trigger();
			// The hits run over a copy of the board's pieces, so the loop walks a fixed list.
			List<IPiece> allPieces = new List<IPiece>(Board);
			for(int i = 0; i < allPieces.Count; i++)
			{
				IPiece piece = allPieces[i];
				if(piece.IsViking == false && piece != this && piece.IsEmpty == false)
				{
					allPieces[i].Hit(this, HitInfo.DefaultMonsterHit(AttackPower));
				}
			}
		}
		else if(!Life.IsAlive)
		{
			_onEscape.Trigger();
		}
		else
		{
			Reset();
		}
	}

    void OnTurnEnd(ITickStats stats)
    {
        if(!stats.HasPlayerMoves)
        {
            return;
        }

        currentDelay--;
        // Counting from 9, the eighth tick with player moves reaches 1 and fires the warning; the
        // ninth reaches 0 and queues the attack.
        if (currentDelay == 1)
        {
            _onTellBegin.Trigger();
        }

        if (currentDelay == 0)
        {
            PrepareAttack();
        }
    }
	
	public bool CanAttackNow
	{
		get { return currentDelay == 0 && CanAttack.Free; }
	}

    void PrepareAttack()
    {
        Board.GameStack.AddCommand(Board.CommandFactory.CreateBeastAttackCommand(this, AttackHitInfo, _OnAttack, _onTargetHit));
    }
	
	public void TryEscape()
	{
		_onEscape.Trigger();
		Board.DestroyPiece(this);
	}
	
	public override uint XP { get{ return 1000; } }
}
