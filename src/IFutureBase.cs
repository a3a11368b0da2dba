/// <summary>
/// Warned and completed flags shared by the delayed futures.
/// </summary>
public interface IFutureBase {
	bool IsWarned { get; }
	bool IsComplete { get; }
}
