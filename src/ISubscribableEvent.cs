/// <summary>
/// Adds and removes listeners; Unsubscribe returns a bool.
/// </summary>
public interface ISubscribableEvent<T>
{
	void Subscribe(T listener);
	bool Unsubscribe(T listener);
}
