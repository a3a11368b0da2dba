/// <summary>
/// Read-only indexed list of a piece's status instances, with a count.
/// </summary>
public interface IPieceStatusContainer {
    IPieceStatusInstance this[int id] { get; }
    int Count { get; }
}
