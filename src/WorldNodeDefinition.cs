/*
 * Picks the sprite for a world node from the party's progression and ship upgrades: cleared, open
 * or closed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WorldNodeDefinition {

	[SerializeField]
	private Sprite _closedLevel;

	[SerializeField]
	private Sprite _openLevel;

	[SerializeField]
	private Sprite _clearLevel;

	[SerializeField]
	private WorldNodeIconColorDefinition _normal;

	[SerializeField]
	private WorldNodeIconColorDefinition _hidden;

	[SerializeField]
	private WorldNodeIconColorDefinition _superHidden;

	[SerializeField]
	private WorldNodeIconColorDefinition _store;

	[SerializeField]
	private WorldNodeIconColorDefinition _tavern;

	[SerializeField]
	private WorldNodeIconColorDefinition _world;

	/// <summary>
	/// A cleared node always shows the clear sprite. Otherwise the node is open when any incoming
	/// path starts at a cleared node and is visible: hidden paths need the MysteryDetector,
	/// super-hidden paths need the SuperMysteryDetector, and other types need nothing. Any other
	/// node is closed.
	/// </summary>
	public Sprite GetIcon(WorldNode node) {
		IVikingParty party = PartyManager.Party;
		IWorldProgression progression = party.Progression;
		IShip ship = party.Ship;
		
		if(progression.Cleared(node))
		{
			return _clearLevel;
		}
		
		List<WorldPath> incomingPaths = node.ParentWorld.Incoming(node);
		for (int i = 0; i < incomingPaths.Count; i++) {
			WorldPath path = incomingPaths[i];
			if(progression.Cleared(incomingPaths[i].Origin))
			{
				// Each flag is true for the path types it does not govern, so requiring both only
				// restricts the one type that needs its detector.
				bool mystery = path.PathType != EPathType.HIDDEN || ship.Contains(ShipUpgradeFactory.MysteryDetector);
				bool superMystery = path.PathType != EPathType.SUPER_HIDDEN || ship.Contains(ShipUpgradeFactory.SuperMysteryDetector);
				if(mystery && superMystery)
				{
					return _openLevel;
				}
			}
		}
		return _closedLevel;
	}
}
