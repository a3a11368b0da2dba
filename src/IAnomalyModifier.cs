/// <summary>
/// A modifier carrying an interval range, bounded by MinimalInterval and MaximumInterval, and a
/// Damage amount.
/// </summary>
public interface IAnomalyModifier:IModifier {
    int MinimalInterval { get; }
    int MaximumInterval { get; }

    int Damage { get; }
}
