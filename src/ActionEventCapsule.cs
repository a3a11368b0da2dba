/// <summary>
/// Wraps a plain delegate taking zero to three arguments so it can be stored and fired through the
/// matching IEventTrigger interface. Trigger passes its arguments straight to the delegate. Equals
/// and GetHashCode defer to the delegate, so two capsules around equal delegates compare equal and
/// hash alike. This lets a collection find or remove a listener by wrapping the same method in a
/// new capsule.
/// </summary>
internal class ActionEventCapsule : IEventTrigger
{
	private System.Action _callback;

	public ActionEventCapsule(System.Action callback)
	{
		this._callback = callback;
	}

	/// <summary>
	/// Reports valid even when the callback is null, unlike the generic capsules below, which check
	/// for null.
	/// </summary>
	bool IEventTrigger.IsValid {get{return true;}}

	public void Trigger()
	{
		_callback ();
	}

	/// <summary>
	/// Delegates are equal when their target and method match. When this capsule's callback is
	/// null, the check falls back to reference equality.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is ActionEventCapsule && _callback != null)
		{
			ActionEventCapsule other = (ActionEventCapsule)obj;
			return _callback.Equals (other._callback);
		}
		return base.Equals (obj);
	}

	/// <summary>
	/// Agrees with Equals for equal delegates, but throws if the callback is null.
	/// </summary>
	public override int GetHashCode()
	{
		return _callback.GetHashCode ();
	}

}

internal class ActionEventCapsule<T> : IEventTrigger<T>
{
	private System.Action<T> _callback;

	public ActionEventCapsule(System.Action <T> callback)
	{
		_callback= callback;
	}

	public void Trigger(T t)
	{
		_callback (t);
	}


	/// <summary>
	/// Being non-null is the only requirement; there is no expiry and no outside condition.
	/// </summary>
	public bool IsValid {get{return _callback != null;}}

	public override bool Equals (object obj)
	{
		if (obj is ActionEventCapsule<T> && _callback != null)
		{
			ActionEventCapsule<T> other = (ActionEventCapsule<T>)obj;
			return _callback.Equals (other._callback);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		return _callback.GetHashCode ();
	}
}

internal class ActionEventCapsule<T, K> : IEventTrigger<T, K>
{
	private System.Action<T, K> _callback;

	public ActionEventCapsule(System.Action <T, K> callback)
	{
		_callback= callback;
	}

	public void Trigger(T t, K k)
	{
		_callback (t, k);
	}


	public bool IsValid {get{return _callback != null;}}

	public override bool Equals (object obj)
	{
		if (obj is ActionEventCapsule<T, K> && _callback != null)
		{
			ActionEventCapsule<T, K> other = (ActionEventCapsule<T, K>)obj;
			return _callback.Equals (other._callback);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		return _callback.GetHashCode ();
	}
}

internal class ActionEventCapsule<T, K, L> : IEventTrigger<T, K, L>
{
	private System.Action<T, K, L> _callback;

	public ActionEventCapsule(System.Action <T, K, L> callback)
	{
		_callback= callback;
	}

	public void Trigger(T t, K k, L l)
	{
		_callback (t, k, l);
	}


	public bool IsValid {get{return _callback != null;}}

	public override bool Equals (object obj)
	{
		if (obj is ActionEventCapsule<T, K, L> && _callback != null)
		{
			ActionEventCapsule<T, K, L> other = (ActionEventCapsule<T, K, L>)obj;
			return _callback.Equals (other._callback);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode()
	{
		return _callback.GetHashCode ();
	}
}
