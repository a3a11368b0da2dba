/// <summary>
/// Basic event trigger but with the addition of a function designed to be used as 
/// a condition. If the function returns false (the condition is false) the 
/// listener reports itself as not valid.
/// </summary>
public class DelegateConditionalEventListener<T> : IEventTrigger<T>
{
	private System.Action<T> m_callback= null;
	private System.Func<bool> m_condition= null;

	public DelegateConditionalEventListener (System.Action<T> callback, System.Func<bool> condition)
	{
		m_callback = callback;
		m_condition = condition;
	}

	public void Trigger (T t)
	{
		m_callback (t);
	}

	/// <summary>
	/// The condition is called again on every read, so the same listener can be valid one moment
	/// and not the next. A null condition makes this throw.
	/// </summary>
	public bool IsValid {get{return m_condition();}}

	public override bool Equals (object obj)
	{
		if (obj is DelegateConditionalEventListener<T> && m_callback != null && m_condition != null)
		{
			DelegateConditionalEventListener<T> other = (DelegateConditionalEventListener<T>)obj;
			return m_callback.Equals (other.m_callback) && m_condition.Equals (other.m_condition);
		}
		return base.Equals (obj);
	}

	public override int GetHashCode ()
	{
		// Adding the two hashes keeps equal pairs hashing alike, for example 7 plus 5 gives 12.
		// The sum wraps on overflow under default unchecked arithmetic.
		return m_callback.GetHashCode () + m_condition.GetHashCode ();
	}
}
