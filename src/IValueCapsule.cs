/// <summary>
/// Wraps a value with separate get-only and set-only properties.
/// </summary>
public interface IValueCapsule<T>
{
	T Get { get; }
	T Set { set; }
}
