/*
 * Supplies the ship upgrades as named placeholder objects, along with their prices. Each property
 * builds a new DebugNamedItem on every read, and DebugNamedItem compares by name, so two reads of
 * the same property are equal; GetPrice depends on this to match an upgrade against freshly built
 * items.
 */
using System.Collections.Generic;

public class ShipUpgradeFactory {

    public static IShipUpgrade BunkBed {
        get {
            return new DebugNamedItem("BunkBed");
        }
    }

    public static IShipUpgrade Sidecar {
        get {
            return new DebugNamedItem("Sidecar");
        }
    }

    public static IShipUpgrade WiderDeck {
        get {
            return new DebugNamedItem("WiderDeck");
        }
    }

    public static IShipUpgrade MysteryDetector {
        get {
            return new DebugNamedItem("MysteryDetector");
        }
    }

    public static IShipUpgrade SuperMysteryDetector {
        get {
            return new DebugNamedItem("SuperMysteryDetector");
        }
    }

    public static IShipUpgrade MorePockets {
        get {
            return new DebugNamedItem("MorePockets");
        }
    }

    public static IShipUpgrade EvenMorePockets {
        get {
            return new DebugNamedItem("EvenMorePockets");
        }
    }

    public static IShipUpgrade OdinSoftwareUpgrade {
        get {
            return new DebugNamedItem("OdinSoftwareUpgrade");
        }
    }

    public static IShipUpgrade OdinHardwareUpgrade {
        get {
            return new DebugNamedItem("OdinHardwareUpgrade");
        }
    }

    public static IShipUpgrade HatOMatic {
        get {
            return new DebugNamedItem("HatOMatic");
        }
    }

    public static IShipUpgrade GoldUpgrade {
        get {
            return new DebugNamedItem("GoldUpgrade");
        }
    }

    public static IShipUpgrade SuperGoldUpgrade {
        get {
            return new DebugNamedItem("SuperGoldUpgrade");
        }
    }

    /// <summary>
    /// A new list of all twelve upgrades on each read, with HatOMatic placed last.
    /// </summary>
    public static List<IShipUpgrade> All {
        get {

            return new List<IShipUpgrade>() {
                BunkBed,
                Sidecar,
                WiderDeck,
                MysteryDetector,
                SuperMysteryDetector,
                MorePockets,
                EvenMorePockets,
                OdinSoftwareUpgrade,
                OdinHardwareUpgrade,
                GoldUpgrade,
                SuperGoldUpgrade,
                HatOMatic
            };

        }
    }

	/// <summary>
	/// Checks the upgrade against each property in turn with Equals, building a new item per
	/// comparison; null costs 0 and an upgrade matching no name costs 1000, e.g. a DebugNamedItem
	/// named SuperMysteryDetector returns 5000.
	/// </summary>
	public static uint GetPrice(IShipUpgrade upgrade) {
        if (upgrade == null) { return 0; }
        else if (upgrade.Equals(BunkBed)) {
			return 1000;
        }
		else if (upgrade.Equals(Sidecar))
		{
			return 1600;
		}
		else if (upgrade.Equals(WiderDeck))
		{
			return 5000;
		}
		else if (upgrade.Equals(MysteryDetector))
		{
			return 3000;
		}
		else if (upgrade.Equals(SuperMysteryDetector))
		{
			return 5000;
		}
		else if (upgrade.Equals(MorePockets))
		{
			return 1000;
		}
		else if (upgrade.Equals(EvenMorePockets))
		{
			return 2000;
		}
		else if (upgrade.Equals(OdinSoftwareUpgrade))
		{
			return 1500;
		}
		else if (upgrade.Equals(OdinHardwareUpgrade))
		{
			return 3000;
		}
		else if (upgrade.Equals(HatOMatic))
		{
			return 2500;
		}
		else if (upgrade.Equals(GoldUpgrade))
		{
			return 1000;
		}
		else if (upgrade.Equals(SuperGoldUpgrade))
		{
			return 2000;
		}
		else
		{
			return 1000;
		}
	}

    /// <summary>
    /// Placeholder upgrade identified only by its name string, which ToString returns.
    /// </summary>
    public class DebugNamedItem : IShipUpgrade { 

        private string _name;

        /// <summary>
        /// The name alone decides equality and therefore the price GetPrice returns.
        /// </summary>
        public DebugNamedItem(string name) {
            _name = name;
        }

        public override string ToString() {
            return _name;
        }

        /// <summary>
        /// Null or a non-DebugNamedItem is never equal; otherwise the names are compared with
        /// string.Equals, which is ordinal and case-sensitive, so BunkBed and bunkbed differ.
        /// </summary>
        public override bool Equals(object obj) {
            if(obj == null) { return false; }
            DebugNamedItem item = obj as DebugNamedItem;
            if(item == null) { return false; }
            return _name.Equals(item._name);
        }
    }

}
