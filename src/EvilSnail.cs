/*
 * Holds a two-step attack tell and a snail enemy that attacks to its left. EvilSnailActionTell
 * decides on each call whether the piece acts: a successful roll arms it and fires Begin, and the
 * next valid check acts and fires End. LogicEvilSnailPiece hits the cell to its left when it
 * reacts, and EvilSnail is its view.
 */
using UnityEngine;

public class EvilSnailActionTell
{
    private bool _prepare;
    private CEventSlot _begin = new CEventSlot();
    private CEventSlot _end = new CEventSlot();
    public EvilSnailActionTell(ILogicBoard board, IPiece piece)
    {
        Piece = piece;
        Board = board;
    }

    /// <summary>
    /// Fires Begin when switching on and End when switching off; setting the same value again fires
    /// nothing.
    /// </summary>
    private bool Prepare
    {
        set
        {
            if (_prepare != value)
            {
                _prepare = value;
                (_prepare ? _begin : _end).Trigger();
            }
        }
    }

    public IEventRegister Begin { get{ return _begin; } }
    public IEventRegister End { get{ return _end; } }
    private ILogicBoard Board { get; set; }
    private IPiece Piece { get; set; }

    public bool WillAct(ITickStats stats)
    {
        PiecePosition target = new PiecePosition(Piece.Position.X - 1, Piece.Position.Y);
        IPiece other = Board.GetPiece(target);

        // At column 0, or with an occupied non-Viking cell to the left, any armed tell is
        // cancelled and nothing acts.
        if (Piece.Position.X == 0 || (!other.IsViking && !other.IsEmpty))
        {
            Prepare = false;
            return false;
        }
        
        if (_prepare)
        {
            Prepare = false;
            return true;
        }

        // Arming is tried only on ticks with player moves, and only when GameDice.Predict returns
        // true.
        if (stats.HasPlayerMoves && GameDice.Predict(20, "Evil snail walk chance"))
        {
            Prepare = true;
        }

        return false;
    }
}

public class LogicEvilSnailPiece : CLogicEnemy
{
    public LogicEvilSnailPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, 5)
    {
	}

    public override int BaseAttackPower
    {
        get
        {
            return 2;
        }
    }
	
	public override void React(IPiece piece)
	{
		PiecePosition target = new PiecePosition(Position.X - 1, Position.Y);
		
		// The filter on the hit command triggers _OnAttack from the hit result.
		CCommand command = Board.CommandFactory.CreateHitCommand(this, target, AttackHitInfo,
		                                                         0, new EventTriggerFilter<IHitResult>(_OnAttack));
		
		Board.GameStack.AddCommand(command);
	}
	
	public override uint XP { get{ return 300; } }
}

public class EvilSnail : MonsterView<LogicEvilSnailPiece>
{
	const string K_HOLD_PARAMETER = "HoldingAction";
	
	#region Metodos Predefenidos

	protected override void InitPieceLogic ()
	{
		base.InitPieceLogic();
	}

	#endregion
}
