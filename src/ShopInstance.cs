/*
 * Builds the shop's item and ship-upgrade offers from serialized index lists, pairing each
 * referenced entry with its price from the matching factory.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopInstance : MonoBehaviour {
	
	/// <summary>
	/// Indices into ItemFactory.AllItems. An index outside that list throws when Items is read, and
	/// a repeated index yields a repeated offer.
	/// </summary>
	[SerializeField]
	private List<int> _items = new List<int>();
	
	[SerializeField]
	private List<int> _upgrades = new List<int>();
	
	/// <summary>
	/// Builds a new list on every read, in the order of _items.
	/// </summary>
	public List<ItemShopDetails> Items {
		get {
			List<ItemShopDetails> result = new List<ItemShopDetails>();
			List<IItem> allItems = ItemFactory.AllItems;
			for (int index = 0; index < _items.Count; index++)
			{
				int itemID = _items[index];
				IItem item = allItems[itemID];
				ItemShopDetails details = new ItemShopDetails(item, ItemFactory.GetPrice(item));
				result.Add(details);
			}
			return result;
		}
	}
	
	/// <summary>
	/// Works like Items, indexing ShipUpgradeFactory.All with _upgrades.
	/// </summary>
	public List<UpgradeShopDetails> Upgrades {
		get {
			List<UpgradeShopDetails> result = new List<UpgradeShopDetails>();
			List<IShipUpgrade> allUpgrades = ShipUpgradeFactory.All;
			for (int index = 0; index < _upgrades.Count; index++)
			{
				int upgradeID = _upgrades[index];
				IShipUpgrade upgrade = allUpgrades[upgradeID];
				UpgradeShopDetails details = new UpgradeShopDetails(upgrade, ShipUpgradeFactory.GetPrice(upgrade));
				result.Add(details);
			}
			return result;
		}
	}
}
