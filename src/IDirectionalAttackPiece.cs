/// <summary>
/// A living, reactive board piece that raises a separate event for attacks in each of the four
/// directions.
/// </summary>
public interface IDirectionalAttackPiece:IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece {
    IEventRegister OnEastAttack { get; }
    IEventRegister OnSouthAttack { get; }
    IEventRegister OnNorthAttack { get; }
    IEventRegister OnWestAttack { get; }
}
