/// <summary>
/// Reads and stores one integer state for each world node.
/// </summary>
public interface IWorldNodeProgressionData
{
    int LastState(IWorldNode node);

    void LastSetState(IWorldNode node, int state);
}
