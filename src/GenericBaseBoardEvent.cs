using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for event not bounded to multiple instances of an object.
/// Used for events like beginning of level
/// </summary>
public abstract class GenericBaseBoardEvent : IBoardEvent
{
	private List<ILevelEvent> m_events = new List<ILevelEvent>();

	protected abstract IBroadEventRegister Event
	{
		get;
	}

	protected GenericBaseBoardEvent()
	{

	}

	/// <summary>
	/// Registers the specified LevelEvent.
	/// </summary>
	/// <param name="ev">The LevelEvent.</param>
	void IBoardEvent.Register(ILevelEvent ev, ILevelPart part)
	{
		if (m_events.Count == 0)
			Event.Register(Trigger);
		if (!m_events.Contains(ev))
			m_events.Add(ev);
	}

	/// <summary>
	/// Unregisters the specified LevelEvent.
	/// </summary>
	/// <param name="ev">The LevelEvent.</param>
	void IBoardEvent.Unregister(ILevelEvent ev)
	{
		m_events.Remove(ev);
		if (m_events.Count == 0)
			Event.Unregister(Trigger);
	}

	/// <summary>
	/// Triggers all events from this LevelEvent.
	/// </summary>
	private void Trigger()
	{
		foreach (ILevelEvent e in m_events)
			e.Trigger(this);
	}

}

/// <summary>
/// Event called at beginning of level
/// </summary>
public class LevelBeginEvent : GenericBaseBoardEvent
{
	public LevelBeginEvent()
	{

	}

	protected override IBroadEventRegister Event
	{
		get { return CBoard.EventBroadcaster.BeginEvent; }
	}

	public override string ToString()
	{
		return "[Begin]";
	}
}

/// <summary>
/// Event called at end of level
/// </summary>
public class LevelEndEvent : GenericBaseBoardEvent
{
	public LevelEndEvent()
	{

	}

	protected override IBroadEventRegister Event
	{
		get { return CBoard.EventBroadcaster.EndEvent; }
	}

	public override string ToString()
	{
		return "[End]";
	}
}
