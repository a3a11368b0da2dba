/*
 * Stores inspector-edited piece weights and hands them out as a slot balance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalanceInstance : MonoBehaviour {

	[SerializeField]
	List<SlotBalanceData> _data = new List<SlotBalanceData>();
	

	public ISlotBalance BuildCapsule()
	{
		// The capsule keeps this same list, not a copy, so edits through it change the serialized
		// data.
		return new SlotBalanceCapsule(_data);
	}

	public List<SlotBalanceData> Data { get { return _data; } }
}
