/// <summary>
/// A reward that can be granted and described to the player.
/// </summary>
public interface IReward
{
    void Give();
    string Description { get; }
}
