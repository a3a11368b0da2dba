/// <summary>
/// Associates an item with a position.
/// </summary>
public class CItemSelectionCapsule
{
    public CItemSelectionCapsule( int pos, IItem item )
    {
        ItemPosition = pos;
        Item = item;
    }

    public int ItemPosition { get; private set; }
    public IItem Item { get; private set; }
}
