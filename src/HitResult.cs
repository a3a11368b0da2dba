/// <summary>
/// Records a hit's target, the intensity requested and the damage the target actually accounted
/// for.
/// </summary>
public class HitResult : IHitResult {
    public HitResult(IPiece target, int initialHitPower, int accountedHitPower) {
        InitialHitPower = initialHitPower;
        AccountedHitPower = accountedHitPower;
        Target = target;
    }

    public int InitialHitPower { get; private set; }

    public int AccountedHitPower { get; private set; }

    public IPiece Target { get; private set; }
}
