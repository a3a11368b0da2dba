/// <summary>
/// Maps a rank number to the level balance for that rank.
/// </summary>
public interface IValhallaBalance
{
    IValhallaLevelBalance GetBalance(int rank);
}
