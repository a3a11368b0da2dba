/// <summary>
/// A trap that faces one direction. Its SightLine holds the watched cells, and Direction reads and
/// writes through to it, so turning the trap rebuilds those cells. On death it triggers only the
/// attack event matching its facing at that moment; a direction outside the four triggers none.
/// </summary>
public abstract class LogicDirectionalTrapPiece : LogicTrapPiece, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, IDirectionalAttackPiece
{
  private SightLine _sight;
  private CEventSlot _onEastAttack = new CEventSlot();
  private CEventSlot _onSouthAttack = new CEventSlot();
  private CEventSlot _onNorthAttack = new CEventSlot();
  private CEventSlot _onWestAttack = new CEventSlot();

  protected LogicDirectionalTrapPiece(PiecePosition pos, ILogicBoard board, EDirection direction) : base(pos, board)
  {
    _sight = new SightLine(this, board, direction);
    Life.OnDeath.Register(OnDeath);
  }

  // IDirectionalAttackPiece implementation
  public IEventRegister OnEastAttack { get { return _onEastAttack; } }

  public IEventRegister OnSouthAttack { get { return _onSouthAttack; } }

  public IEventRegister OnNorthAttack { get { return _onNorthAttack; } }

  public IEventRegister OnWestAttack { get { return _onWestAttack; } }

  public EDirection Direction
  {
    get
    {
      return _sight.Direction;
    }

    set
    {
      _sight.Direction = value;
    }
  }

  public SightLine Sight { get { return _sight; } }
  
  private void OnDeath()
  {
    switch (Direction)
    {
    case EDirection.NORTH:
      _onNorthAttack.Trigger();
      break;

    case EDirection.SOUTH:
      _onSouthAttack.Trigger();
      break;

    case EDirection.WEST:
      _onWestAttack.Trigger();
      break;

    case EDirection.EAST:
      _onEastAttack.Trigger();
      break;
    }
  }
}
