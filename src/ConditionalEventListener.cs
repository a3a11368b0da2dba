///<summary>
/// A basic event trigger, but with the addition of a function that is used to determine 
/// whether or not this event listener callback is valid to use this frame.
/// 
/// This can be used along with a lambda to determine when to stop observing something,
/// even if the user has not explicitly unregistered. Useful for when the lifetime is well
/// known and it is easier to use an implicit delegate instead of explicitly writing one.
/// 
/// It is recommended to use implicit delegates for listening to events. When using a member function
/// delegate, all members of the object are kept alive as long as the listener is alive. If you use 
/// an implicit delegate you can specifically cherry pick what is kept alive.
/// </summary>
public sealed class ConditionalEventListener : BaseConditionalEventListener, IEventTrigger
{
	/// <summary>
	/// The condition is inherited from the base class as _condition, so each arity stores only its
	/// own callback.
	/// </summary>
	private System.Action _callback;

	/// <summary>
	/// The condition is handed to the base constructor. Neither delegate is checked for null here.
	/// </summary>
	public ConditionalEventListener(System.Action callback, System.Func<bool> condition)
	: base(condition)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Calls the callback unconditionally. The condition is only evaluated when validity is read
	/// through IsValid.
	/// </summary>
	public void Trigger()
	{
		_callback ();
	}

	/// <summary>
	/// Both the callback and the condition must match, so the same method paired with a different
	/// lambda compares unequal. If either field here is null, the check falls back to the base
	/// class's Equals.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is ConditionalEventListener && _callback != null && _condition != null)
		{
			ConditionalEventListener other = (ConditionalEventListener)obj;
			return _callback.Equals (other._callback) && _condition.Equals (other._condition);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		// Adding the two hashes, for example 7 and 5 giving 12, keeps equal listeners hashing
		// alike. This throws if either delegate is null.
		return _callback.GetHashCode () + _condition.GetHashCode ();
	}

	#region IEventListener implementation

	/// <summary>
	/// Explicit interface implementation that forwards to the inherited IsValid, so the listener
	/// reports whatever the base class computes from the condition.
	/// </summary>
	bool IEventTrigger.IsValid {
		get {
			return IsValid;
		}
	}

	#endregion
}

///<summary>
/// A basic event trigger, but with the addition of a function that is used to determine 
/// whether or not this event listener callback is valid to use this frame.
/// 
/// This can be used along with a lambda to determine when to stop observing something,
/// even if the user has not explicitly unregistered. Useful for when the lifetime is well
/// known and it is easier to use an implicit delegate instead of explicitly writing one.
/// 
/// It is recommended to use implicit delegates for listening to events. When using a member function
/// delegate, all members of the object are kept alive as long as the listener is alive. If you use 
/// an implicit delegate you can specifically cherry pick what is kept alive.
/// </summary>
public sealed class ConditionalEventListener<T> : BaseConditionalEventListener, IEventTrigger<T>
{
	private System.Action<T> _callback;

	/// <summary>
	/// Same layout as the parameterless version: the base holds the condition and only the
	/// one-argument callback is kept here.
	/// </summary>
	public ConditionalEventListener(System.Action<T> callback, System.Func<bool> condition)
	: base(condition)
	{
		this._callback = callback;
	}

	public void Trigger(T t)
	{
		_callback (t);
	}

	/// <summary>
	/// As with the parameterless listener, both delegates must match for two listeners to be equal.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is ConditionalEventListener<T> && _callback != null && _condition != null)
		{
			ConditionalEventListener<T> other = (ConditionalEventListener<T>)obj;
			return _callback.Equals (other._callback) && _condition.Equals (other._condition);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		return _callback.GetHashCode () + _condition.GetHashCode ();
	}

	#region IEventListener implementation

	/// <summary>
	/// Forwards the interface property to the inherited IsValid.
	/// </summary>
	bool IEventTrigger<T>.IsValid {
		get {
			return IsValid;
		}
	}

	#endregion
}

///<summary>
/// A basic event trigger, but with the addition of a function that is used to determine 
/// whether or not this event listener callback is valid to use this frame.
/// 
/// This can be used along with a lambda to determine when to stop observing something,
/// even if the user has not explicitly unregistered. Useful for when the lifetime is well
/// known and it is easier to use an implicit delegate instead of explicitly writing one.
/// 
/// It is recommended to use implicit delegates for listening to events. When using a member function
/// delegate, all members of the object are kept alive as long as the listener is alive. If you use 
/// an implicit delegate you can specifically cherry pick what is kept alive.
/// </summary>
public sealed class ConditionalEventListener<T, K> : BaseConditionalEventListener, IEventTrigger<T, K>
{
	private System.Action<T, K> _callback;

	public ConditionalEventListener(System.Action<T, K> callback, System.Func<bool> condition)
	: base(condition)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Passes both arguments through unchanged and in the same order.
	/// </summary>
	public void Trigger(T t, K k)
	{
		_callback (t, k);
	}

	public override bool Equals (object obj)
	{
		if (obj is ConditionalEventListener<T, K> && _callback != null && _condition != null)
		{
			ConditionalEventListener<T, K> other = (ConditionalEventListener<T, K>)obj;
			return _callback.Equals (other._callback) && _condition.Equals (other._condition);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		return _callback.GetHashCode () + _condition.GetHashCode ();
	}

	#region IEventListener implementation

	/// <summary>
	/// Forwards to the inherited IsValid, so the two-argument listener's validity follows the
	/// condition held by the base.
	/// </summary>
	bool IEventTrigger<T, K>.IsValid {
		get {
			return IsValid;
		}
	}

	#endregion
}
