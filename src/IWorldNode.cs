/// <summary>
/// World map node flags, a save name and an untyped data payload.
/// </summary>
public interface IWorldNode  {
    bool IsFree { get; }
    bool IsInitial { get; }
    bool IsLevel { get; }

    string SaveName { get; }

    object Data { get; }
}
