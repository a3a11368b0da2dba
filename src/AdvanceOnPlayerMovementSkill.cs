/*
 * Makes a piece advance one column toward X = 0 each time the player moves. Activate hooks
 * OnPosTick on the board's event hub and Deactivate unhooks it. Each tick first uses up any
 * initial wait. After that, if the player moved and the extra condition passes, the piece acts on
 * the square at X - 1. A Viking there gets a queued hit command. Otherwise the piece asks the
 * movement manager for the move, and OnWalkStep fires when the move completes.
 */
using System;
using UnityEngine;

public class AdvanceOnPlayerMovementSkill 
{
	/// <summary>
	/// Short form: the condition always passes and no ticks are skipped.
	/// </summary>
	public AdvanceOnPlayerMovementSkill (ILogicBoard board, IPiece piece, IHitInfo hitPower) : this(board, piece, hitPower, (tick)=>true)
	{
	}
	
	/// <summary>
	/// No ticks are skipped.
	/// </summary>
	public AdvanceOnPlayerMovementSkill (ILogicBoard board, IPiece piece, IHitInfo hitPower, Func<ITickStats, bool> condition) : this(board, piece, hitPower, condition, 0)
	{
	}
	
	public AdvanceOnPlayerMovementSkill (ILogicBoard board, IPiece piece, IHitInfo hitPower, Func<ITickStats, bool> condition, int wait)
	{
		_hitPower = hitPower;
		Piece = piece;
		Board = board;
		m_condition = condition;
		_wait = wait;
	}
	
	private ILogicBoard Board { get; set; }
	private IPiece Piece { get; set; }
	public IEventRegister OnAttack{ get{ return _onAttack; } }
	public IEventRegister OnWalkStep{ get{ return _onWalkStep; } }
	
	CEventSlot _onAttack = new CEventSlot();
	CEventSlot _onWalkStep = new CEventSlot();
	
	public void Activate ()
	{
		if (Board == null)
			Debug.LogError("Cant start piece skill " + this + " for " + Piece + ", IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
		else
			Board.GameStack.Events.OnPosTick.Register(OnPosTick);
	}
	
	public void Deactivate ()
	{
		if (Board != null)
			Board.GameStack.Events.OnPosTick.Unregister(OnPosTick);
	}
	
	public void OnPosTick(ITickStats stats)
	{
		// One tick is spent for each unit of wait. For example, with wait = 2 the first two ticks
		// do nothing and the third tick acts.
		if (_wait > 0)
		{
			_wait--;
			return;
		}
		
		bool player = stats.HasPlayerMoves;
		// X > 0 keeps the target column from going below zero. The condition is checked last, so
		// it runs only when the player moved and the piece is not at the edge.
		bool shouldMove = player && Piece.Position.X > 0 && m_condition(stats);
		if (shouldMove && Piece.CanAttack.Free)
		{
			PiecePosition pos = new PiecePosition(Piece.Position.X - 1, Piece.Position.Y);
			IPiece fp = Board.GetPiece(pos);
			// A Viking in the target square is attacked instead of walked into. The hit results
			// feed _onAttack through the filter.
			if(fp.IsViking)
			{
				CCommand cmd = Board.CommandFactory.CreateHitCommand(Piece, pos, _hitPower, 0, new EventTriggerFilter<IHitResult>(_onAttack));
				Board.GameStack.AddCommand(cmd);
			}
			else
			{
				// The callback fires once the movement manager performs the step, not at
				// registration time.
				Board.MovementManager.RegisterMovementInterest(Piece, pos, (newPos)=>
				{
					_onWalkStep.Trigger();
				});
			}
		}
	}
	
	IHitInfo _hitPower;
	int _wait;
	Func<ITickStats, bool> m_condition;
}
