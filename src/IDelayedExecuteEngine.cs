/// <summary>
/// Schedules an executable to run after a float delay.
/// </summary>
public interface IDelayedExecuteEngine {
	void Post(IExecutable executable, float delay);
}
