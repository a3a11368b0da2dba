/// <summary>
/// A duration that also exposes an integer Count.
/// </summary>
public interface ICountableDuration:IDuration {
    int Count { get; }
}
