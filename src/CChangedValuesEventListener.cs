/*
 * Adapts an Action to IChangedValueEventListener; Call just invokes the stored delegate.
 */
using System;

public class CChangedValuesEventListener : IChangedValueEventListener
{
	private Action m_act;
	
	public CChangedValuesEventListener(Action act)
	{
		m_act = act;
	}

	void IChangedValueEventListener.Call()
	{
		m_act.Invoke();
	}
}
