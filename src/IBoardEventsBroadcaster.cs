/// <summary>
/// A board event hub offering string-keyed broadcast registers for cast, set and destroy, typed
/// piece and item events, and methods that fire cast mode and item use.
/// </summary>
public interface IBoardEventsBroadcaster {
    IBroadEventRegister<string> CastEvent { get; }
    IBroadEventRegister<string, PiecePosition> SetEvent { get; }
    IBroadEventRegister<string, PiecePosition> DestroyEvent { get; }

    IEventRegister<IPiece, PiecePosition> NewSetEvent { get; }
    IEventRegister<IPiece, PiecePosition> NewDestroyEvent { get; }
    IEventRegister<IPiece> PieceCastEvent { get; }
    IEventRegister<IItem> ItemUse { get; }

    void TriggerCastMode(IPiece piece);
    void TriggerItemUse(IItem item);
}
