/// <summary>
/// Builds the data for a level.
/// </summary>
public interface ILevelProvider {
    ILevelData BuildLevelData();
}
