/// <summary>
/// An event that can expire. When the Expire() function is called, the IsValid property will return false
/// and no longer allow the callback to be called.
/// </summary>
public class ExpirableTrigger : BaseExpirableEvent, IExpirableTrigger, IEventTrigger
{
	private System.Action _callback;

	public ExpirableTrigger (System.Action callback)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Calls the callback without reading IsValid; expiry is only reported through the property.
	/// </summary>
	public void Trigger()
	{
		_callback ();
	}

	#region IEventListener implementation

	/// <summary>
	/// Forwards the interface property to the IsValid inherited from BaseExpirableEvent.
	/// </summary>
	bool IEventTrigger.IsValid {get{return IsValid;}}

	#endregion
}

/// <summary>
/// An event that can expire. When the Expire() function is called, the IsValid property will return false
/// and no longer allow the callback to be called.
/// </summary>
public class ExpirableTrigger<T> : BaseExpirableEvent, IEventTrigger<T>, IExpirableTrigger
{
	private System.Action<T> _callback;

	public ExpirableTrigger (System.Action<T> callback)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Passes the single argument straight to the callback, with no validity check here either.
	/// </summary>
	public void Trigger(T t)
	{
		_callback (t);
	}

	#region IEventListener implementation

	bool IEventTrigger<T>.IsValid {get{return IsValid;}}

	#endregion
}

/// <summary>
/// An event that can expire. When the Expire() function is called, the IsValid property will return false
/// and no longer allow the callback to be called.
/// </summary>
public class ExpirableTrigger<T, K> : BaseExpirableEvent, IEventTrigger<T, K>, IExpirableTrigger
{
	private System.Action<T,K> _callback;
	private bool _valid= true;

	public ExpirableTrigger (System.Action<T, K> callback)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Checks only the local _valid flag before calling, not the inherited IsValid that the
	/// interface property reports.
	/// </summary>
	public void Trigger(T t, K k)
	{
		if (!_valid)
		{
			return;
		}
		_callback (t, k);
	}

	#region IEventListener2 implementation

	/// <summary>
	/// Forwards to the inherited IsValid, the same source the other two arities use.
	/// </summary>
	bool IEventTrigger<T, K>.IsValid {get{return IsValid;}}

	#endregion
}
