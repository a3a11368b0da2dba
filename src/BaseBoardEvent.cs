using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base board event implementing basic functionality of managing the events
/// </summary>
public abstract class BaseBoardEvent : IBoardEvent
{
	private string m_tag;
	private PiecePosition m_position = PiecePosition.Null;
	private PiecePosition m_registeredPosition = PiecePosition.Null;
	private List<ILevelEvent> m_events = new List<ILevelEvent>();

	private bool m_useTag = false;
	private bool m_usePos = false;

	/// <summary>
	/// Gets the event to register to (to implement).
	/// </summary>
	/// <value>
	/// The event.
	/// </value>
	protected abstract IBroadEventRegister<string, PiecePosition> Event
	{
		get;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseBoardEvent"/> class.
	/// </summary>
	/// <param name="tag">The tag.</param>
	/// <param name="pos">The position.</param>
	public BaseBoardEvent(string tag, PiecePosition pos)
	{
		m_tag = tag;
		m_position = pos;
		m_useTag = true;
		m_usePos = true;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseBoardEvent"/> class.
	/// </summary>
	/// <param name="tag">The tag.</param>
	public BaseBoardEvent(string tag)
	{
		m_tag = tag;
		m_useTag = true;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseBoardEvent"/> class.
	/// </summary>
	/// <param name="pos">The position.</param>
	public BaseBoardEvent(PiecePosition pos)
	{
		m_position = pos;
		m_usePos = true;
	}

	public BaseBoardEvent()
	{

	}

	/// <summary>
	/// Registers the specified LevelEvent.
	/// </summary>
	/// <param name="ev">The LevelEvent.</param>
	void IBoardEvent.Register(ILevelEvent ev, ILevelPart part)
	{
		if (m_events.Count == 0)
			Register(part);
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
			Unregister();
	}

	/// <summary>
	/// Registers this event.
	/// </summary>
	private void Register(ILevelPart part)
	{
		Debug.Log("Register " + GetType());
		if (Event == null)
		{
			Debug.Log("BaseBoardEvent cant register");
			return;
		}

		PiecePosition pp = new PiecePosition(m_position.X, part.virtualY(m_position.Y));
		m_registeredPosition = pp;
		if (m_usePos && !(object.Equals(m_position, pp)))
			Debug.LogWarning("Convert pos real" + m_position + " to virtual " + pp);

		if (m_useTag && m_usePos)
		{
			Debug.LogWarning("Registered event " + this + " " + m_tag + " at " + pp);
			Event.Register(m_tag, pp, Trigger);
		}
		else if (m_useTag)
		{
			Debug.LogWarning("Registered event " + this + " " + m_tag);
			Event.Register(m_tag, Trigger);
		}
		else if (m_usePos)
		{
			Debug.LogWarning("Registered event " + this + " " + pp);
			Event.Register(pp, Trigger);
		}
		else
		{
			Debug.LogWarning("Registered event " + this + " without tag");
			Event.Register(Trigger);
		}
	}

	/// <summary>
	/// Triggers all events from this LevelEvent.
	/// </summary>
	private void Trigger()
	{
		foreach (ILevelEvent e in m_events)
			e.Trigger(this);
	}

	/// <summary>
	/// Unregisters this event.
	/// </summary>
	private void Unregister()
	{
		Debug.Log("Unregister " + GetType());
		if (Event == null)
		{
			Debug.Log("BaseBoardEvent cant unregister");
			return;
		}

		if (m_useTag && m_usePos)
		{
			Event.Unregister(m_tag, m_registeredPosition, Trigger);
		}
		else if (m_useTag)
		{
			Event.Unregister(m_tag, Trigger);
		}
		else if (m_usePos)
		{
			Event.Unregister(m_registeredPosition, Trigger);
		}
		else
		{
			Event.Unregister(Trigger);
		}
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[{0}:{1}]", m_tag ?? "Null", m_position);
	}
}

/// <summary>
/// Event for destruction of pieces
/// </summary>
public class BoardDestroyEvent : BaseBoardEvent
{

	public BoardDestroyEvent(string tag, PiecePosition pos)
		: base(tag, pos)
	{

	}

	public BoardDestroyEvent(string tag)
		: base(tag)
	{

	}

	public BoardDestroyEvent(PiecePosition pos)
		: base(pos)
	{

	}

	public BoardDestroyEvent()
	{

	}

	/// <summary>
	/// Gets the event to register to (to implement).
	/// </summary>
	/// <value>
	/// The event.
	/// </value>
	protected override IBroadEventRegister<string, PiecePosition> Event
	{
		get { return CLogicBoard.EventBroadcaster.DestroyEvent; }
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Destroy:{0}]", base.ToString());
	}
}

/// <summary>
/// Event for progress to pieces
/// </summary>
public class BoardSetEvent : BaseBoardEvent
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BoardSetEvent"/> class with a given tag and position.
	/// </summary>
	/// <param name="tag">The tag.</param>
	/// <param name="pos">The position.</param>
	public BoardSetEvent(string tag, PiecePosition pos)
		: base(tag, pos)
	{

	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BoardSetEvent"/> class with a given tag.
	/// </summary>
	/// <param name="tag">The tag.</param>
	public BoardSetEvent(string tag)
		: base(tag)
	{

	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BoardSetEvent"/> class with a given position.
	/// </summary>
	/// <param name="pos">The position.</param>
	public BoardSetEvent(PiecePosition pos)
		: base(pos)
	{

	}

	public BoardSetEvent()
	{

	}

	/// <summary>
	/// Gets the event to register to (to implement).
	/// </summary>
	/// <value>
	/// The event.
	/// </value>
	protected override IBroadEventRegister<string, PiecePosition> Event
	{
		get { return CLogicBoard.EventBroadcaster.SetEvent; }
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Set:{0}]", base.ToString());
	}
}

/// <summary>
/// Event for casting of pieces
/// </summary>
public class BoardCastEvent : IBoardEvent
{
	private string m_caster;
	private List<ILevelEvent> m_events = new List<ILevelEvent>();

	/// <summary>
	/// Initializes a new instance of the <see cref="BoardCastEvent"/> class.
	/// </summary>
	/// <param name="caster">The name of the caster.</param>
	public BoardCastEvent(string caster)
	{
		m_caster = caster;
	}

	public BoardCastEvent()
	{

	}

	/// <summary>
	/// Registers the specified LevelEvent.
	/// </summary>
	/// <param name="ev">The LevelEvent.</param>
	void IBoardEvent.Register(ILevelEvent ev, ILevelPart part)
	{
		if (m_events.Count == 0)
			Register();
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
			Unregister();
	}

	/// <summary>
	/// Gets the event to register to.
	/// </summary>
	/// <value>
	/// The event.
	/// </value>
	private IBroadEventRegister<string> Event
	{
		get { return CLogicBoard.EventBroadcaster.CastEvent; }
	}

	/// <summary>
	/// Registers this event.
	/// </summary>
	private void Register()
	{
		if (Event == null)
		{
			Debug.Log("BaseBoardEvent cant register");
			return;
		}

		if (m_caster != null)
			Event.Register(m_caster, Trigger);
		else
			Event.Register(Trigger);
	}

	/// <summary>
	/// Triggers all events from this LevelEvent.
	/// </summary>
	private void Trigger()
	{
		foreach (ILevelEvent e in m_events)
			e.Trigger(this);
	}

	/// <summary>
	/// Unregisters this event.
	/// </summary>
	private void Unregister()
	{
		if (Event == null)
		{
			Debug.Log("BaseBoardEvent cant unregister");
			return;
		}

		if (m_caster != null)
			Event.Unregister(m_caster, Trigger);
		else
			Event.Unregister(Trigger);
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Cast:{0}]", m_caster);
	}
}
