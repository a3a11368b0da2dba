/// <summary>
/// This holds a list of triggers and triggers each of them in turn. It is always valid.
/// </summary>
public class EventTriggerList : IEventTrigger
{
	/// <summary>
	/// A list owned by this object, separate from the one passed in.
	/// </summary>
	private System.Collections.Generic.List<IEventTrigger> _triggers= new System.Collections.Generic.List<IEventTrigger>();

	public EventTriggerList(System.Collections.Generic.List<IEventTrigger> triggers)
	{
		// Copies the entries, so later changes to the caller's list do not reach this one. A null
		// list throws ArgumentNullException from AddRange.
		_triggers.AddRange (triggers);
	}

	#region IEventListener implementation
	void IEventTrigger.Trigger ()
	{
		// Fires children in list order without consulting their IsValid. An exception from one
		// child stops the rest, and an empty list does nothing.
		foreach (var trigger in _triggers)
		{
			trigger.Trigger ();
		}
	}
	bool IEventTrigger.IsValid {get{return true;}}

	#endregion
}

/// <summary>
/// This holds a list of triggers and triggers each of them in turn. It is always valid.
/// </summary>
public class EventTriggerList<T> : IEventTrigger<T>
{
	private System.Collections.Generic.List<IEventTrigger<T>> _triggers= new System.Collections.Generic.List<IEventTrigger<T>>();

	public EventTriggerList(System.Collections.Generic.List<IEventTrigger<T>> triggers)
	{
		// Copies the entries, as in the parameterless version.
		_triggers.AddRange (triggers);
	}

	#region IEventListener implementation
	void IEventTrigger<T>.Trigger (T t)
	{
		foreach (var trigger in _triggers)
		{
			trigger.Trigger (t);
		}
	}
	bool IEventTrigger<T>.IsValid {get{return true;}}

	#endregion
}

/// <summary>
/// This holds a list of triggers and triggers each of them in turn. It is always valid.
/// </summary>
public class EventTriggerList<T, K> : IEventTrigger<T, K>
{
	private System.Collections.Generic.List<IEventTrigger<T, K>> _triggers= new System.Collections.Generic.List<IEventTrigger<T, K>>();

	public EventTriggerList(System.Collections.Generic.List<IEventTrigger<T, K>> triggers)
	{
		_triggers.AddRange (triggers);
	}

	#region IEventListener implementation
	/// <summary>
	/// Explicit implementation, so Trigger can only be reached through an IEventTrigger&lt;T, K&gt;
	/// reference. Both arguments go to every child unchanged.
	/// </summary>
	void IEventTrigger<T, K>.Trigger (T t, K k)
	{
		foreach (var trigger in _triggers)
		{
			trigger.Trigger (t, k);
		}
	}
	bool IEventTrigger<T, K>.IsValid {get{return true;}}

	#endregion
}
