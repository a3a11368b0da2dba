/*
 * Serializable cost of a world node: a gold or fuel kind paired with an unsigned amount, both
 * exposed only through getters.
 */
using UnityEngine;

[System.Serializable]
public class WorldNodeCost {
    public enum EWorldCost { GOLD, FUEL }

	[SerializeField] private EWorldCost _type = EWorldCost.GOLD;
	[SerializeField] private uint _value = 0;
	
	public WorldNodeCost () {
	}

	public EWorldCost Type { get { return _type; } }
	public uint Value { get { return _value; } }
}
