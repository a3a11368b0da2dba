/*
 * Gathers view actions into a pre-tick queue and a post-tick queue. When a tick begins, each
 * queued action goes to a delayed-execute engine, and the tick lasts as long as the longest
 * EventTimePrediction in that queue. Pre-tick actions are staggered so they all finish together,
 * while post-tick actions all start at once. Each Begin clears its queue, so items must be added
 * before the matching Begin call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Event that queues itself when triggered: Moment picks the pre-tick or post-tick queue of the
/// board's view stack.
/// </summary>
public class StackEventSelfRegister : StackEvent, IEventTrigger
{
	public StackEventSelfRegister( ELinkPlayMoment moment, float eventTimePrediction, Action act )
	: base( eventTimePrediction, act )
	{
		Moment = moment;
	}
	
	/// <summary>
	/// Any Moment other than PRE_TICK goes to the post-tick queue.
	/// </summary>
	void IEventTrigger.Trigger()
	{
		CViewStack viewStack = Guaranteed<CBoard>.Instance.ViewStack;

		if( Moment == ELinkPlayMoment.PRE_TICK )
		{
    		viewStack.AddToPreTick( this );
		}
		else
		{
			viewStack.AddToPosTick( this );
		}
	}
	
	/// <summary>
	/// The getter returns true, so this trigger never reports itself invalid.
	/// </summary>
	bool IEventTrigger.IsValid
	{
		get { return true; }
	}

	ELinkPlayMoment Moment
	{
		get; set;
	}
}

/// <summary>
/// Action with a predicted duration that records when it ran, so IsDone can tell when that
/// predicted run time is over.
/// </summary>
public class StackEvent : IExecutable, IViewDepencency
{
	Boolean m_executed;
	float m_execTime;
	readonly Action m_act;
	
	public StackEvent( float eventTimePrediction, Action act )
	{
		this.EventTimePrediction = eventTimePrediction;
		m_act = act;
	}

	void IExecutable.Exec()
	{
		m_executed = true;
		m_execTime = Time.time;
		m_act();
	}


	#region IViewDepency implementation
	public float EventTimePrediction
	{
		get; set;
		
	}
	#endregion
	
	public Boolean IsDone
	{
		get
		{
			// Example: executed at 10.0 with a prediction of 0.5, it reports done once Time.time
			// passes 10.5; before Exec it is never done.
			return m_executed && ( m_execTime + EventTimePrediction ) < Time.time;
		}
	}
}

public class CViewStack
{
	private static CViewStack s_instance;
	IDelayedExecuteEngine m_delayedExecuteEngine;

	private float _lastPreTickTime;
	private float _preTickTime;
	
	private float _lastPosTickTime;
	private float _posTickTime;

	private LinkedList<IViewDepencency> m_preTickDepency = new LinkedList<IViewDepencency>();
	private LinkedList<IViewDepencency> m_posTickDepency = new LinkedList<IViewDepencency>();
	
	public CViewStack( IDelayedExecuteEngine delayedExecuteEngine )
	{
		m_delayedExecuteEngine = delayedExecuteEngine;
	}

	public void ExecutePreTick()
	{
		BeginPreTick();
	}
	
	public void ExecutePosTick()
	{
		BeginPosTick();
	}

	/// <summary>
	/// Marks the post tick as started now with a duration of 1, so IsPosTickDone stays false for
	/// one second.
	/// </summary>
	public void HoldPosTick()
	{
		_lastPosTickTime = Time.time;
		_posTickTime = 1;
	}
	
	public void AddToPreTick( IViewDepencency dependency )
	{
		m_preTickDepency.AddLast( dependency );
	}
	
	public void AddToPosTick( IViewDepencency dependency )
	{
		m_posTickDepency.AddLast( dependency );
	}

	/// <summary>
	/// Returns the tick duration and stamps the start time; IsPreTickDone turns true once that
	/// duration has passed.
	/// </summary>
	public float BeginPreTick()
	{
		_preTickTime = BeginWithEventTimeSync( m_preTickDepency );
		_lastPreTickTime = Time.time;
		return _preTickTime;
	}
	
	public float BeginPosTick()
	{
		_posTickTime = Begin( m_posTickDepency );
		_lastPosTickTime = Time.time;
		return _posTickTime;
	}

	public bool IsPreTickDone
	{
		// Example: a tick started at 5.0 with duration 0.8 is done once Time.time exceeds 5.8. An
		// empty queue gives duration 0, so the tick is done as soon as time advances.
		get{ return ( _lastPreTickTime + _preTickTime ) < Time.time; }
	}
	public bool IsPosTickDone
	{
		get{ return ( _lastPosTickTime + _posTickTime ) < Time.time; }
	}

    /// <summary>
    /// Two passes: the first finds the longest prediction, and the second posts each item delayed
    /// by the gap to it. With predictions 0.2 and 1.0, the first item waits 0.8, the second waits
    /// 0, and both end at 1.0.
    /// </summary>
    private float BeginWithEventTimeSync( LinkedList<IViewDepencency> dependency )
    {
		float durationTime = 0f;

		LinkedListNode<IViewDepencency> node = dependency.First;

		while( node != null )
		{
			durationTime = Mathf.Max( durationTime, node.Value.EventTimePrediction );
			node = node.Next;
		}		

		node = dependency.First;
		while( node != null )
		{
			ExecuteViewDependency( node.Value, durationTime );
			node = node.Next;
		}
		
		dependency.Clear();
		
		return durationTime;
    }

    private float Begin( LinkedList<IViewDepencency> dependency )
    {
		float durationTime = 0f;

		LinkedListNode<IViewDepencency> node = dependency.First;

		while( node != null )
		{
			durationTime = Mathf.Max( durationTime, node.Value.EventTimePrediction );
			node = node.Next;
		}		

		node = dependency.First;
		while( node != null )
		{
			// A target time of zero clamps every delay to 0, so all post-tick items are posted
			// with no delay.
			ExecuteViewDependency( node.Value, 0 );
			node = node.Next;
		}
		
		dependency.Clear();
		
		return durationTime;
    }
	
	/// <summary>
	/// The delay is the time to the event minus the item's own prediction, clamped so it is never
	/// negative.
	/// </summary>
	private void ExecuteViewDependency( IViewDepencency dependency, float timeToEvent )
	{
		m_delayedExecuteEngine.Post( dependency, Math.Max( timeToEvent - dependency.EventTimePrediction, 0 ) );
	}
}
