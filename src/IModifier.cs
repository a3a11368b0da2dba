/// <summary>
/// A modifier that reports whether it is currently in effect.
/// </summary>
public interface IModifier
{
    bool IsActive { get; }
}
