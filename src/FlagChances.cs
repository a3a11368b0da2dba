/*
 * Looks up a chance by exact flag name in a list of weights, returning the first match or null
 * when no entry matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlagChances : IChancesCollection {
	private List<ScenarioFlagWeight> _chances = null;
	
	public FlagChances (List<ScenarioFlagWeight> chances) {
		_chances = chances;
	}
	
	public float? GetChance (string name) {
		for(int k=0;k<_chances.Count;k++) {
			if(_chances[k].Name == name) {
				return _chances[k].Chance;
			}
		}
		return null;
	}

}
