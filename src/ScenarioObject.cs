/*
 * Scene object that is active only while every listed flag's locked state matches its expected
 * state. Each flag's expected state defaults to true, which means "locked".
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class FlagStateDefinition {
	[SerializeField]
	private string _name;
	[SerializeField]
	private bool _state = true;
	
	public string Name { get { return _name; } }
	public bool State { get { return _state; } }
}

[Serializable]
public class ScenarioObject {
	[SerializeField]
	private GameObject _object;
	[SerializeField]
	private List<FlagStateDefinition> _states = new List<FlagStateDefinition>();
	
	public int FlagsCount { get { return _states.Count; } }
	
	public FlagStateDefinition Flag(int id) { return _states[id]; }
	
	public void ForceActive() { _object.SetActive(true); }
	
	public void CheckState(IFlagSemaphore flags) {
		// An object with no flag entries stays active. SetActive runs only when the result differs
		// from the current active state, and the first mismatching flag ends the check.
		bool _state = true;
		
		for(int k=0; k<_states.Count; k++) {
			FlagStateDefinition flag = _states[k];
			if(flags.Locked(flag.Name) != flag.State) {
				_state = false;
				break;
			}
		}
		
		if(_object.activeSelf == _state) return;
		
		_object.SetActive(_state);
	}
	
}
