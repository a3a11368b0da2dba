/*
 * A six-life enemy with attack power 2, worth 420 XP, that hits the cell to its left when it
 * reacts.
 */
using UnityEngine;

public class LogicArmoredEvilSnailPiece : CLogicEnemy, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, IWalkablePiece
{
    private const int K_EVIL_SNAIL_LIFE = 6;
    /// <summary>
    /// OnWalkStep, TellBegin and TellEnd all return this slot, and this class never triggers it, so
    /// listeners on any of the three share one slot.
    /// </summary>
    private CEventSlot _fakeEvent = new CEventSlot();
	
    public LogicArmoredEvilSnailPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_EVIL_SNAIL_LIFE)
    {
    }
    
    public IEventRegister OnWalkStep
    {
        get { return _fakeEvent; }
    }

    public IEventRegister TellBegin
    {
        get { return _fakeEvent; }
    }

    public IEventRegister TellEnd
    {
        get { return _fakeEvent; }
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

        // The filter triggers _OnAttack from the hit result.
        CCommand command = Board.CommandFactory.CreateHitCommand(this, target, AttackHitInfo,
                                                                 0, new EventTriggerFilter<IHitResult>(_OnAttack));

        Board.GameStack.AddCommand(command);
    }

	public override uint XP { get{ return 420; } }
}
