/// <summary>
/// Common base for statuses that sit on one board cell. It keeps the board and position given at
/// construction and turns Destroy into an OnDestroy event for subscribers. Its BeforeTick and
/// OnPieceEntered hooks are empty, and subclasses override them.
/// </summary>
public abstract class BaseSlotStatus : ISlotStatus
{
    CEventSlot _destroyEvent = new CEventSlot();

    protected BaseSlotStatus(ILogicBoard board, PiecePosition position)
    {
        Board = board;
        Position = position;
    }

    #region ISlotStatus implementation

    public IEventRegister OnDestroy { get { return _destroyEvent; } }

    public ILogicBoard Board { get; private set; }

    public PiecePosition Position { get; private set; }

    public void Destroy()
    {
        _destroyEvent.Trigger();
    }

    public virtual void BeforeTick(ITickStats stats)
    {

    }

    public virtual void OnPieceEntered(IPiece piece)
    {

    }

    #endregion

    public override string ToString()
    {
        return string.Format("[{0}: Position={1}]", GetType(), Position);
    }

}
