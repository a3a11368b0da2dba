/*
 * Level requirement made of a minimum level and an optional set of allowed classes, where an empty
 * set accepts any class. Valid maps the viking's class to the enum and checks both the class and
 * the level. CodeDescription builds a localization key that joins the class names with an OR
 * marker.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class LevelRequirement {	
	public enum EVikingClass { SHOOTER, TANK, SNEAKY, SNIPER, MECHANIC, BERZERKER }
		
	public int _level;
	public List<EVikingClass> _viking = new List<EVikingClass>();

	private string Vikings {
		get {
			if(_viking.Count == 0) return "AnyViking";

			string value = string.Empty;
			for(int k = 0; k<_viking.Count; k ++) {
				// The separator goes only between entries, so [TANK, SNIPER] gives
				// "TANK<>OR_REQUIREMENT<>SNIPER".
				value += _viking[k].ToString() + ((k + 1 < _viking.Count) ? "<>OR_REQUIREMENT<>" : string.Empty);
			}
			return value;
		}
	}

	public string CodeDescription { get { return "REQUIREMENT_DESCRIPTION&<" + _level + ">&<" + GALLAVEL.Localization.RosettaStone.Interpret(Vikings) + ">"; } }
	private EVikingClass? ReadVikingType(IVikingData viking) {
		IVikingClass _class = viking.GetVikingClass();
		if(_class.Equals(CVikingParty.ShooterVikingClass)) return EVikingClass.SHOOTER;
		if(_class.Equals(CVikingParty.SneakyVikingClass)) return EVikingClass.SNEAKY;
		if(_class.Equals(CVikingParty.TankVikingClass)) return EVikingClass.TANK;
		if(_class.Equals(CVikingParty.SniperVikingClass)) return EVikingClass.SNIPER;
		if(_class.Equals(CVikingParty.MechanicVikingClass)) return EVikingClass.MECHANIC;
		if(_class.Equals(CVikingParty.BerzerkerVikingClass)) return EVikingClass.BERZERKER;
		return null;
	}
	
	public bool Valid(IVikingData viking) {
		// A class that matches none of the known classes yields null and fails, even when the
		// requirement allows any class.
		EVikingClass? _vc = ReadVikingType(viking);
		if(_vc != null && (_viking.Count == 0 || _viking.Contains((EVikingClass)_vc))) {
			if(viking.CalculateLevel() >= this._level) return true;
		}
		return false;
	}
	
}
