/// <summary>
/// A status applied to or removed from a piece; Apply reports success.
/// </summary>
public interface IPieceStatus
{
    bool Apply(IPiece piece);
    void Remove(IPiece piece);

    bool CanAcumulate { get; }
}
