/// <summary>
/// Called with the piece involved in a selection.
/// </summary>
public interface ISelectionEventListener
{
    void Call(IPiece pice);
}
