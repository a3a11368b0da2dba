/*
 * Attack skill for a monster that, on every position tick, checks three neighbours: front (X - 1),
 * above (Y + 1) and below (Y - 1). When a Viking stands in one of them, it queues an attack
 * command that fires both the shared onAttack trigger and that direction's slot. The last Viking
 * attacked in each direction is remembered. A Viking that stays adjacent is therefore hit only
 * once, until a different Viking takes that spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class EldaLixAttackMonsterSkill 
{
	public EldaLixAttackMonsterSkill (ILogicBoard board, IPiece piece, IEventTrigger onAttack)
	{
		m_onAttack = onAttack;
		Piece = piece;
		Board = board;
	}
	
	private ILogicBoard Board { get; set; }
	private IPiece Piece { get; set; }
	
	/// <summary>
	/// Guards Activate and Deactivate, so repeated calls do not register or unregister twice.
	/// </summary>
	private bool m_active = false;
	
	public IEventRegister OnFrontAttack
	{
		get{ return m_onFrontAttack; }
	}
	
	public IEventRegister OnBelowAttack
	{
		get{ return m_onBelowAttack; }
	}
	
	public IEventRegister OnAboveAttack
	{
		get{ return m_onAboveAttack; }
	}
	
	private CEventSlot m_onFrontAttack = new CEventSlot();
	private CEventSlot m_onBelowAttack = new CEventSlot();
	private CEventSlot m_onAboveAttack = new CEventSlot();
	
	public void Activate ()
	{
		if (!m_active)
		{
			if (Board == null)
				Debug.LogError("Cant start piece skill " + this + " for " + Piece + ", IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
			else
				Board.GameStack.Events.OnPosTick.Register(OnPosTick);
			// Set even when Board is null. A later Deactivate then just clears it, because it
			// checks Board before unregistering.
			m_active = true;
		}
	}
	
	public void Deactivate ()
	{
		if (m_active)
		{
			if (Board != null)
				Board.GameStack.Events.OnPosTick.Unregister(OnPosTick);
			m_active = false;
		}
	}
	
	private void OnPosTick(ITickStats stats)
	{
		PiecePosition fpos = new PiecePosition(Piece.Position.X - 1, Piece.Position.Y);
		PiecePosition apos = new PiecePosition(Piece.Position.X, Piece.Position.Y + 1);
		PiecePosition bpos = new PiecePosition(Piece.Position.X, Piece.Position.Y - 1);
			
		IPiece fp = Board.GetPiece(fpos);
		IPiece ap = Board.GetPiece(apos);
		IPiece bp = Board.GetPiece(bpos);
		
		// The check uses Equals against the stored piece. A Viking that leaves and returns without
		// another Viking taking that spot is not attacked again.
		if (fp.IsViking && !fp.Equals(m_lastFrontPosPiece))
		{
			m_lastFrontPosPiece = fp;
			Board.GameStack.AddCommand(Board.CommandFactory.CreateEldaLixAttackCommand(Piece, fpos, new EventTriggerList( new List<IEventTrigger>(){ m_onAttack, m_onFrontAttack })) );
		}
		
		if(ap.IsViking && !ap.Equals(m_lastAbovePosPiece))
		{
			m_lastAbovePosPiece = ap;
			Board.GameStack.AddCommand(Board.CommandFactory.CreateEldaLixAttackCommand(Piece, apos, new EventTriggerList( new List<IEventTrigger>(){ m_onAttack, m_onAboveAttack })) );
		}
		
		if(bp.IsViking && !bp.Equals(m_lastBelowPosPiece))
		{
			m_lastBelowPosPiece = bp;
			Board.GameStack.AddCommand(Board.CommandFactory.CreateEldaLixAttackCommand(Piece, bpos, new EventTriggerList( new List<IEventTrigger>(){ m_onAttack, m_onBelowAttack })) );
		}
	}
	
	/// <summary>
	/// These are never cleared. Only a different Viking in the same direction replaces them.
	/// </summary>
	IPiece m_lastFrontPosPiece;
	IPiece m_lastAbovePosPiece;
	IPiece m_lastBelowPosPiece;
	IEventTrigger m_onAttack;
}
