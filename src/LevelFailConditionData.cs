/*
 * Serialized fail rule that builds a movements, seconds or turns condition from one integer limit,
 * and returns null for any other enum value.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelFailConditionData {
	public enum EFail { MOVEMENTS, SECONDS, TURNS }
	
	[SerializeField] private EFail _fail;
	[SerializeField] private int _intValue;
	
	public ICondition Build() {
		switch (_fail) {
		case EFail.MOVEMENTS: return new MovementsCondition(_intValue);
		case EFail.SECONDS: return new SecondsCondition(_intValue);
		case EFail.TURNS: return new TurnsCondition(_intValue);
		}	
				
		return null;
	}

	public string CodeDescription { get { return "<" + _intValue +" " + _fail + ">"; } }
}
