/*
 * Shows a sprite only while some viking in the party pool has unspent upgrade credits. A coroutine
 * started in Start rechecks this on a timer rather than every frame. With _countOnShip set, only
 * vikings the party currently has in use count.
 */
using System.Collections;
using UnityEngine;

public class ActiveOnUpgradePoints
	:
		MonoBehaviour
{
	[SerializeField]
	private	SpriteRenderer	_sprite = null;
	[SerializeField]
	private float			_frequency = 2.0f;
	[SerializeField]
	private bool			_countOnShip = true;

	private static IVikingParty	Party { get { return PartyManager.Party; } }

	public bool	HasUpgradePoints
	{
		get
		{
			IVikingParty	party = Party;
			var pool = party.Pool;
			// Returns on the first viking that qualifies, so an empty pool yields false.
			for (int i = 0; i < pool.Count; ++ i)
			{
				IVikingData	vikingData = pool[i];
				if (0 < vikingData.CalculateUpgradeCredits() && (!_countOnShip || party.IsInUse(vikingData)))
					return true;
			}
			return false;
		}
	}

	void	Start()
	{
		if (_sprite == null)
			_sprite = GetComponentInChildren<SpriteRenderer>();
		StartCoroutine(CheckActivity());
	}

	IEnumerator	CheckActivity()
	{
		while (true)
		{
			if (_sprite != null)
				_sprite.enabled = HasUpgradePoints;
			// With the default frequency of 2 this waits 0.5 seconds between checks.
			yield return new WaitForSeconds(1.0f / _frequency);
		}
	}
}
