/// <summary>
/// A modifier giving group and count ranges and a view distance.
/// </summary>
public interface IFogModifier:IModifier {
    int MinimalGroups { get; }
    int MaximumGroups { get; }

    int MinimalCount { get; }
    int MaximumCount { get; }
    
    int ViewDistance { get; }
}
