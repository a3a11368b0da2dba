/// <summary>
/// A listener with a single parameterless Call callback.
/// </summary>
public interface IChangedValueEventListener {
	void Call();
}
