/*
 * Wraps an Action as a view dependency, so a view stack can schedule it by its predicted duration
 * and later run it through Exec.
 */
using System;
using UnityEngine;

public class CDelegateViewDepencency : IExecutable, 
									   IViewDepencency
{	
	readonly Action m_exec;

	public CDelegateViewDepencency( Action exec, float eventTimePrediction = 0f )
	{
		this.EventTimePrediction = eventTimePrediction;
		this.m_exec = exec;
	}

	public void Exec()
	{
		this.m_exec();	
	}

	public float EventTimePrediction { get; set; }
}
