/// <summary>
/// Supplies one quest through its Get property.
/// </summary>
public interface IQuestProvider
{
    IQuest Get { get; }
}
