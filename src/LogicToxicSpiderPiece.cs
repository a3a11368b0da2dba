/*
 * Toxic spider. It has the same skill wiring as the spider, with base argument 2 and 500 XP. On
 * death it also stops both skills and schedules a poison cloud on its square lasting 8 player
 * moves. The cloud is added after the current turn rather than during the death event.
 */
using UnityEngine;

public class LogicToxicSpiderPiece : LogicUnreactableMonster, IWalkablePiece, IDirectionalAttackPiece
{	
	private AdjacentAttackMonsterSkill m_adjacentAttack;
	private AdvanceOnPlayerMovementSkill _movementSkill;
	
	public LogicToxicSpiderPiece(PiecePosition pos, ILogicBoard board) : base (pos, board, 2)
	{
		m_adjacentAttack = new AdjacentAttackMonsterSkill(board, this, AttackHitInfo, _OnAttack);
		_movementSkill = new AdvanceOnPlayerMovementSkill(board, this, AttackHitInfo, (tick)=>!m_adjacentAttack.Used);
		_movementSkill.OnAttack.Register(_OnAttack);
		
		m_adjacentAttack.Activate();
		_movementSkill.Activate();
		Life.OnDeath.Register(DeactivationsOnDeath);
		Life.OnDeath.Register(()=>
		{
			// Position is read when the deferred action runs, not when death fires.
			board.GameStack.ExecuteAfterThisTurn(()=>
			{
				board.Status.AddPoisonCloud(Position, board.Duration.PlayerMoves(8));
			});
		});
	}
	
	public override int BaseAttackPower
	{
		get{ return 2; }
	}
	
	public override uint XP
	{
		get{ return 500; }
	}
	
	#region IWalk
	public IEventRegister OnWalkStep
	{
		get{ return _movementSkill.OnWalkStep; }
	}
	#endregion
	
	#region IDirectionalAttackPiece
	public IEventRegister OnEastAttack{ get{ return m_adjacentAttack.OnFrontAttack; } }
	public IEventRegister OnSouthAttack{ get{ return m_adjacentAttack.OnBelowAttack; } }
	public IEventRegister OnNorthAttack{ get{ return m_adjacentAttack.OnAboveAttack; } }
	public IEventRegister OnWestAttack{ get{ return _untriggeredSlot; } }
	#endregion
	
	CEventSlot _untriggeredSlot = new CEventSlot();
	
	private void DeactivationsOnDeath()
	{
		m_adjacentAttack.Deactivate();
		_movementSkill.Deactivate();
	}
}
