/*
 * Gives a monster piece an automatic strike on vikings beside it. Once activated, it listens to
 * the board's position tick and checks the cells at X-1, Y+1 and Y-1. It queues one skeleton
 * attack command that covers every viking newly found there. Each direction remembers the last
 * piece it struck, so that piece is not struck again on later ticks. Activate must run before
 * ticks can reach the skill, and Deactivate removes the listener; the putrid pieces call
 * Deactivate when they die.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Habilidad de monstruo que ataca a los vikingos adyacentes de manera unitaria.
/// </summary>
public class AdjacentAttackMonsterSkill
{
	/// <summary>
	/// Guards Activate and Deactivate so the tick listener is registered at most once and removed
	/// at most once.
	/// </summary>
	bool m_active;
	/// <summary>
	/// Last piece attacked in each direction. It is replaced only when a different viking shows up
	/// there, so a viking that leaves and comes back, with no other viking there in between, is not
	/// attacked again.
	/// </summary>
	IPiece m_lastFrontPosPiece;
	IPiece m_lastAbovePosPiece;
	IPiece m_lastBelowPosPiece;
	
	IHitInfo _hitInfo;
	
	IEventTrigger m_OnAttack;

	ILogicBoard Board { get; set; }
	CLogicEnemy Piece { get; set; }
	
	CEventSlot m_onFrontAttack = new CEventSlot();
	CEventSlot m_onBelowAttack = new CEventSlot();
	CEventSlot m_onAboveAttack = new CEventSlot();
	
	public IEventRegister OnFrontAttack
	{
	    get { return m_onFrontAttack; }
	}
	public IEventRegister OnBelowAttack
	{
	    get { return m_onBelowAttack; }
	}
	
	public IEventRegister OnAboveAttack
	{
	    get { return m_onAboveAttack; }
	}
	public bool Used { get; private set; }

	public AdjacentAttackMonsterSkill(ILogicBoard board, CLogicEnemy piece, IHitInfo intensity, IEventTrigger onAttack)
	{
		_hitInfo = intensity;
		m_OnAttack = onAttack;

		Piece = piece;
		Board = board;
	}

	public void Activate()
	{
		if(!m_active)
		{
			// With no board the skill is still marked active, so a later Deactivate also skips
			// unregistering.
			if(Board == null)
			{
				Debug.LogError("Cant start piece skill " + this + " for " + Piece + ", IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
			} else
			{
				Board.GameStack.Events.OnPosTick.Register(OnPosTick);
			}
			
			m_active = true;
		}
	}

	public void Deactivate()
	{
		if(m_active)
		{
			if(Board != null)
			{
				Board.GameStack.Events.OnPosTick.Unregister(OnPosTick);
			}
			
			m_active = false;
		}
	}

	void OnPosTick(ITickStats stats)
	{
		//Calculamos posiciones adjacentes 
		PiecePosition front_pos = new PiecePosition(Piece.Position.X - 1, Piece.Position.Y);
		PiecePosition below_pos = new PiecePosition(Piece.Position.X, Piece.Position.Y + 1);
		PiecePosition above_pos = new PiecePosition(Piece.Position.X, Piece.Position.Y - 1);

        IPiece frontPiece = Board.GetPiece(front_pos);
        IPiece abovePiece = Board.GetPiece(below_pos);
        IPiece belowPiece = Board.GetPiece(above_pos);

        List<PiecePosition> positionsToAttack = new List<PiecePosition>();
        // The shared attack trigger always comes first, then one direction slot per attacked cell,
        // in front, above, below order.
        List<IEventTrigger> evs = new List<IEventTrigger>() {m_OnAttack};

        if (frontPiece.IsViking && !frontPiece.Equals(m_lastFrontPosPiece))
        {
            m_lastFrontPosPiece = frontPiece;
            positionsToAttack.Add(front_pos);
            evs.Add(m_onFrontAttack);
        }

        // The Y+1 cell is read into abovePiece and fires the above-attack slot; the Y-1 cell is
        // read into belowPiece and fires the below-attack slot.
        if (abovePiece.IsViking && !abovePiece.Equals(m_lastAbovePosPiece))
        {
            m_lastAbovePosPiece = abovePiece;
            positionsToAttack.Add(below_pos);
            evs.Add(m_onAboveAttack);
        }

        if (belowPiece.IsViking && !belowPiece.Equals(m_lastBelowPosPiece))
        {
            m_lastBelowPosPiece = belowPiece;
            positionsToAttack.Add(above_pos);
            evs.Add(m_onBelowAttack);
        }

        // Memory and Used are updated before CanAttack is checked, so a viking recorded while the
        // piece cannot attack is skipped on later ticks too.
        Used = positionsToAttack.Count > 0;

        if (Used && Piece.CanAttack.Free)
		{
            Board.GameStack.AddCommand(Board.CommandFactory.CreateSkeletonAttackCommand(Piece, positionsToAttack.ToArray(), _hitInfo, new EventTriggerList(evs)));
		}
	}
}
