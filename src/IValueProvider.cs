/// <summary>
/// Exposes a single read-only value of type T.
/// </summary>
public interface IValueProvider<T>
{
	T Value { get; }
}
