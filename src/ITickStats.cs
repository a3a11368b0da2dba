/// <summary>
/// Per-tick information: whether the player has moves.
/// </summary>
public interface ITickStats
{
    bool HasPlayerMoves { get; }
}
