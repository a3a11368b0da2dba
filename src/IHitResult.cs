/// <summary>
/// The target of a hit, with its initial and accounted hit power.
/// </summary>
public interface IHitResult {
    int InitialHitPower { get; }
    int AccountedHitPower { get; }
    IPiece Target { get; }
}
