/// <summary>
/// A named entry that carries a float chance value.
/// </summary>
public interface INamedChance
{
    string Name { get; }
    float Chance { get; }
}
