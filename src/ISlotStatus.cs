/// <summary>
/// Effect on a board position, told before each tick and about each piece that enters.
/// </summary>
public interface ISlotStatus
{
    IEventRegister OnDestroy { get; }
    void Destroy();

    PiecePosition Position { get; }

    void BeforeTick(ITickStats stats);

    void OnPieceEntered(IPiece piece);
}
