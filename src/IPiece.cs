/// <summary>
/// A board piece: it is moved with SetPosition and takes hits from other pieces, and a set of flags
/// tell what kind of piece it is. It carries components and timed statuses, raises hit, damage,
/// swap and status events, and gates attacking through the CanAttack semaphore.
/// </summary>
public interface IPiece : IPositionProvider, IReactablePiece, ILogicLifePiece
{
    void SetPosition(PiecePosition pos);
    IHitResult Hit(IPiece source, IHitInfo hit);

    bool IsEmpty { get; }
    bool IsDestructable { get; }
    bool IsViking { get; }
    bool IsGold { get; }
    bool IsChest { get; }
    bool IsTrap { get; }
    bool IsMonster { get; }
    bool IsBoss { get; }

    IPieceComponentContainer Components { get; }

    bool AddStatus(IPieceStatus status, IStartableDuration duration);

    IEventRegister<IPiece> OnHitTaken { get; }
    IEventRegister<int> OnDamageTaken { get; }
    IEventRegister OnPieceSwapped { get; }
    IEventRegister<IPieceStatusInstance> OnAddStatus { get; }

    IPieceStatusContainer Status { get; }

    ISemaphore CanAttack { get; }

    void SayGoodbye();
}
