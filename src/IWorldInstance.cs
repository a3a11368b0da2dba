/// <summary>
/// World map nodes by index, with a membership test and a starting node.
/// </summary>
public interface IWorldInstance
{
    int NodeCount { get; }

    WorldNode Node(int i);
    bool Contains(WorldNode node);

    WorldNode InitialNode { get; }
}
