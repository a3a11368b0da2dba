/// <summary>
/// A single parameterless action run through Exec.
/// </summary>
public interface IExecutable {
	void Exec();
}
