/// <summary>
/// A collectable reward with a name, a transform tag and a collected state.
/// </summary>
public interface IDrop {
    void Collect();
    bool IsCollected { get; }
    TransformTag.ETransformTag Tag { get; }
    string Name { get; }
}
