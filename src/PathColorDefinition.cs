/*
 * Chooses the style for a path line between two world nodes from the party's progression and ship
 * upgrades. Three PathColorStates sets, one for each EPathType, map a numeric state (disabled,
 * blocked, buyable or owned) to a configured WorldMapPathStyle. GetStyle and Apply compute the
 * state from the current PartyManager party and record it with progression.LastSetState.
 * GetInitialStyle reads that recorded state back instead of recomputing it, so it returns whatever
 * state was last computed for that origin and destination.
 */
using UnityEngine;

[System.Serializable]
public class PathColorDefinition {

	[System.Serializable]
	public class PathColorStates
	{
		/// <summary>
		/// Numeric path states. These ids are passed to LastSetState and read back through
		/// LastState, so changing their values changes what previously recorded ids mean.
		/// </summary>
		private const int STATE_DISABLED = 0;
		private const int STATE_BLOCKED = 1;
		private const int STATE_BUYABLE = 2;
		private const int STATE_OWNED = 3;

		[SerializeField]
		private WorldMapPathStyle _disable;
		
		[SerializeField]
		private WorldMapPathStyle _owned;
		
		[SerializeField]
		private WorldMapPathStyle _buyable;
		
		[SerializeField]
		private WorldMapPathStyle _blocked;

		/// <summary>
		/// Only computes the style here. The call to GetStyle still records the state in
		/// progression as a side effect.
		/// </summary>
		public void Apply(LineRenderer line, bool enable, IWorldProgression progression, WorldNode origin, WorldNode destination) {
			WorldMapPathStyle style = GetStyle(enable, progression, origin, destination);
		}

		/// <summary>
		/// Computes the state id, looks up its style and records the id for this origin and
		/// destination, so a later GetInitialStyle for the same pair returns the same style.
		/// </summary>
		public WorldMapPathStyle GetStyle(bool enable, IWorldProgression progression, WorldNode origin, WorldNode destination) {
			int id = GetStyleID(enable, progression, origin, destination);
			WorldMapPathStyle style = GetStyle(id);
			progression.LastSetState(origin, destination, id);
			return style;
		}

		/// <summary>
		/// Reads the last recorded id without consulting Cleared or CanReach, then maps it through
		/// GetStyle(int).
		/// </summary>
		public WorldMapPathStyle GetInitialStyle(IWorldProgression progression, WorldNode origin, WorldNode destination) {
			int id = progression.LastState(origin, destination);
			WorldMapPathStyle style = GetStyle(id);
			return style;
		}

		/// <summary>
		/// Decision order: a disabled path wins over everything. Otherwise the origin must be both
		/// cleared and reachable, or the path is blocked. Then the path is owned if the destination
		/// is reachable and buyable if not. Example: enable true, origin cleared and reachable,
		/// destination unreachable gives STATE_BUYABLE (2).
		/// </summary>
		public static int GetStyleID(bool enable, IWorldProgression progression, WorldNode origin, WorldNode destination) {
			if(!enable)
				return STATE_DISABLED;

			bool originCleared = progression.Cleared(origin);
			bool originReach = progression.CanReach(origin);
			bool destinationReach = progression.CanReach(destination);

			if(originCleared && originReach)
			{
				if(destinationReach)
					return STATE_OWNED;
				else
					return STATE_BUYABLE;
			}
			else
			{
				return STATE_BLOCKED;
			}
		}

		/// <summary>
		/// Any id other than 1, 2 or 3, including STATE_DISABLED and out-of-range values, falls
		/// through to _disable.
		/// </summary>
		public WorldMapPathStyle GetStyle(int state) {
			switch (state)
			{
			case STATE_BLOCKED:
				return _blocked;
			case STATE_BUYABLE:
				return _buyable;
			case STATE_OWNED:
				return _owned;
			default:
				return _disable;
			}
		}
	}

	private LineRendererStyleBlend _blend;
	
	[SerializeField]
	private PathColorStates _normalPathStates = new PathColorStates();

	[SerializeField]
	private PathColorStates _hiddenPathStates = new PathColorStates();

	[SerializeField]
	private PathColorStates _superHiddenPathStates = new PathColorStates();

	private Color _nullColor = ColorExtention.FromInt(0, 0, 0, 0);
	
	/// <summary>
	/// Returns null when either node is null or the type is not one of the three handled values.
	/// </summary>
	public ILineRendererStyle GetInitialStyle(WorldNode origin, WorldNode destination, EPathType type) {
		if(origin == null || destination == null)
			return null;

		IVikingParty party = PartyManager.Party;
		IShip ship = party.Ship;
		IWorldProgression progression = party.Progression;
		
		switch (type)
		{
		case EPathType.NORMAL:
			return _normalPathStates.GetInitialStyle(progression, origin, destination);
		case EPathType.HIDDEN:
			return _hiddenPathStates.GetInitialStyle(progression, origin, destination);
		case EPathType.SUPER_HIDDEN:
			return _superHiddenPathStates.GetInitialStyle(progression, origin, destination);
		default:
			return null;
		}
	}

	/// <summary>
	/// Wraps GetStyle so callers get a NullPathStyle instead of null when a node is missing or the
	/// type is not handled.
	/// </summary>
	public ILineRendererStyle GetStyleNotNull(WorldNode origin, WorldNode destination, EPathType type) {
		ILineRendererStyle result = GetStyle(origin, destination, type);
		return result ?? new NullPathStyle();
	}

	/// <summary>
	/// Normal paths are always enabled. Hidden and super-hidden paths are enabled only when the
	/// party's ship holds the matching detector upgrade; otherwise they get the disabled style.
	/// Each successful call records the resulting state through LastSetState.
	/// </summary>
	public ILineRendererStyle GetStyle(WorldNode origin, WorldNode destination, EPathType type) {
		if(origin == null || destination == null)
			return null;
		
		IVikingParty party = PartyManager.Party;
		IShip ship = party.Ship;
		IWorldProgression progression = party.Progression;

		switch (type)
		{
		case EPathType.NORMAL:
			return _normalPathStates.GetStyle(true, progression, origin, destination);
		case EPathType.HIDDEN:
			bool mystery = ship.Contains(ShipUpgradeFactory.MysteryDetector);
			return _hiddenPathStates.GetStyle(mystery, progression, origin, destination);
		case EPathType.SUPER_HIDDEN:
			bool superMystery = ship.Contains(ShipUpgradeFactory.SuperMysteryDetector);
			return _superHiddenPathStates.GetStyle(superMystery, progression, origin, destination);
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Missing nodes and unhandled types set both line colors to _nullColor. Every other case
	/// passes the same enable flags that GetStyle uses.
	/// </summary>
	public void Apply(LineRenderer line, WorldNode origin, WorldNode destination, EPathType type) {
		if(origin == null || destination == null)
		{
			line.SetColors(_nullColor, _nullColor);
			return;
		}
		
		IVikingParty party = PartyManager.Party;
		IShip ship = party.Ship;
		IWorldProgression progression = party.Progression;
		
		switch (type)
		{
		case EPathType.NORMAL:
			_normalPathStates.Apply(line, true, progression, origin, destination);
			break;
		case EPathType.HIDDEN:
			bool mystery = ship.Contains(ShipUpgradeFactory.MysteryDetector);
			_hiddenPathStates.Apply(line, mystery, progression, origin, destination);
			break;
		case EPathType.SUPER_HIDDEN:
			bool superMystery = ship.Contains(ShipUpgradeFactory.SuperMysteryDetector);
			_superHiddenPathStates.Apply(line, superMystery, progression, origin, destination);
			break;
		default:
			line.SetColors(_nullColor, _nullColor);
			break;
		}
	}
}
