/*
 * Chains chance collections so that the first one knowing a flag decides its chance, and stores
 * one serialized named flag weight.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlagsCollectionGroup : IChancesCollection {
	private List<IChancesCollection> _collections = new List<IChancesCollection>();

	/// <summary>
	/// Null arguments are skipped, and the order of the remaining ones sets their priority.
	/// </summary>
	public FlagsCollectionGroup(params IChancesCollection[] flagsChances) {
		for(int k=0;k<flagsChances.Length;k++) {
			if(flagsChances[k] != null) {
				_collections.Add(flagsChances[k]);
			}
		}
	}

	public float? GetChance (string name) {
		for(int k=0;k<_collections.Count;k++) {
			float? possible = _collections[k].GetChance(name);
			if(possible != null) {
				return possible;
			}
		}

		return null;
	}
}

[Serializable]
public class ScenarioFlagWeight : INamedChance {
	[SerializeField]
	private string _name = null;
	[SerializeField]
	private float _chance = 0;
	
	public string Name {
		get { return _name; }
	}

	public float Chance {
		// The weight is stored as a percentage, so 30 becomes 0.3.
		get { return _chance/100.0f; }
	}

}
