/// <summary>
/// Counts of hero, monster and other pieces, plus an all-clear event.
/// </summary>
public interface ILogicBoardStats
{
    int VikingsCount { get; }
    int MonstersCount { get; }
    int OthersCount { get; }

    IEventRegister AllClear { get; }
}
