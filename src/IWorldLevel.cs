/// <summary>
/// World map entry that holds a level and can finish it.
/// </summary>
public interface IWorldLevel  {
	void FinishLevel();
	ILevel Level { get; }
}
