/// <summary>
/// Describes one hit: an intensity, whether it may hit vikings or other pieces, and whether the
/// target can react. The factories fix those flags: a monster hit reaches both vikings and other
/// pieces, a viking hit only other pieces, and the unreactable form also turns off reaction. CanHit
/// picks a flag by the piece's IsViking.
/// </summary>
public class HitInfo : IHitInfo
{
    private bool _hitViking = false;
    private bool _hitOthers = false;
    private int _intensity = 0;

    private bool _canReact = true;

    private HitInfo(int intensity, bool hitViking, bool hitOthers, bool canReact = true)
    {
        _intensity = intensity;
        _hitViking = hitViking;
        _hitOthers = hitOthers;
        _canReact = canReact;
    }


    public bool CanReact
    {
        get
        {
            return _canReact;
        }
    }

    public int Intensity
    {
        get
        {
            return _intensity;
        }
    }

    public bool CanHit(IPiece piece)
    {
        if (piece.IsViking)
            return _hitViking;
        else
            return _hitOthers;
    }

    public static IHitInfo DefaultMonsterHit(int intensity)
    {
        return new HitInfo(intensity, true, true);
    }

    public static IHitInfo DefaultVikingHit(int intensity)
    {
        return new HitInfo(intensity, false, true);
    }

    public static IHitInfo UnreactableVikingHit(int intensity)
    {
        return new HitInfo(intensity, false, true, false);
    }

    /// <summary>
    /// Example: DefaultVikingHit(3) prints [HitInfo: Intensity=3 on  Others], with a blank where
    /// Vikings would go.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[HitInfo: Intensity={0} on {1} {2}]", Intensity, _hitViking ? "Vikings" : string.Empty, _hitOthers ? "Others" : string.Empty);
    }

}
