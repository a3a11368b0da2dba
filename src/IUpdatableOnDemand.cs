/// <summary>
/// Receives a float time delta on each update and returns a bool.
/// </summary>
public interface IUpdatableOnDemand
{
	bool Update(float delta);
}
