/*
 * Defines chest loot tables and the component that holds them. Each ChestBalance mixes weighted
 * item entries with weighted economy entries (fuel or gold). RandomDrop first picks between the
 * two groups by their total weights, then picks one entry inside the chosen group.
 * ChestBalanceCollection is loaded from Resources on first use and cached in static fields. It
 * maps chest piece types to balances by their position in PieceUtils.Chests, and null collection
 * and provider classes are returned when the load fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ItemsBalanceData : Weighted<int> {
    public ItemsBalanceData() { }
	public ItemsBalanceData(int item, float weight)
        {
            _t = item;
            _weight = weight;
        }
	public int ItemID{ get{ return _t; } }
	/// <summary>
	/// Clamps the stored ID into the item list range and writes the clamped value back, so an
	/// out-of-range ID returns the first or last item.
	/// </summary>
	public IItem Item{ get{ 
        var all =ItemFactory.AllItems;
        _t = Mathf.Clamp(_t, 0, all.Count - 1);
        return all[_t];
        }}
	public float Weight { get { return _weight; } set { _weight = value; } }

    public override string ToString()
    {
        // Goes through Item, so printing also clamps the stored ID.
        return string.Format("[{0},{1}]", Item.ToString(), _weight);
    }
}

[System.Serializable]
public class EconomyDropBalanceData : Weighted<int>
{
    public enum EEconomyReward { Fuel, Gold_Coin, Gold_Bag }
    [SerializeField]
    EEconomyReward _type;
    public EconomyDropBalanceData() { }

    public EconomyDropBalanceData(int item, float weight) { _t = item; _weight = weight; }

	public int ItemID{ get{ return _t; } }
	public float Weight { get { return _weight; } set { _weight = value; } }


    public List<IDrop> Drops
    {
        get
        {
            switch(_type)
            {
                case EEconomyReward.Fuel:
                    var res = new List<IDrop>();
                    // Scaling _t by the party fuel bonus gives a fractional drop count. The whole
                    // part is always dropped, and the fraction, as a percent, goes to
                    // GameDice.Predict for one extra drop. For example, _t 3 with bonus 0.5 gives
                    // 4.5: four drops, plus a roll at 50 for a fifth.
                    var chance = (_t * (1 + PartyManager.Party.FuelBonus));
                    int chan = (int)chance;
                    int chanPered = ((int)((chance %1.0f) * 100));
                    Debug.Log("Making fuel drops " + _t + " + " +  PartyManager.Party.FuelBonus + " =  Chance:" + chanPered);
                    if(GameDice.Predict(chanPered, "FuelBonus"))
                        chan++;
                    // Each FuelDrop carries an amount of 1.
                    for (int i = 0; i < chan; i++)
                        res.Add(new FuelDrop(PartyManager.Party, 1));
                    return res;
                // Both gold kinds are handled the same way, passing _t to GoldBalance.MakeDrops.
                case EEconomyReward.Gold_Bag:
                case EEconomyReward.Gold_Coin:
                    return GoldBalance.MakeDrops((uint)_t);
            }
            // Any other reward type yields no drops.
            return new List<IDrop>();
        }
    }

    public override string ToString()
    {
        return string.Format("[{0},{1},{2}]", _t, _type, _weight);
    }
}

[System.Serializable]
public class ChestBalance : IChestBalance
{
    [SerializeField]
    GameObject _viewGo;

    [SerializeField]
	List<ItemsBalanceData> _items = new List<ItemsBalanceData>();

    [SerializeField]
    List<EconomyDropBalanceData> _economyDrops = new List<EconomyDropBalanceData>();
	
	public GameObject View{ get{ return _viewGo; } }
	
	public List<IDrop> RandomDrop()
	{
		// Both groups are totalled first, so their combined weight sets the scale of the roll.
		float tot = Weighted.Total(_items);
        float totE = Weighted.Total(_economyDrops);
		float rand = K10Random.Value;
		
        Debug.Log("Rand = " + rand + " * ( " + tot + " + " + totE + " ) = " + ((tot + totE) * rand));

        // Scaling the roll and comparing it with the economy total decides the group. With items
        // totalling 6 and economy 4, scaled values below 4 try an economy drop.
        rand *= (tot + totE);
        if (rand < totE)
        {
            // A second weighted roll inside the economy list picks the entry. An invalid ID falls
            // through to an item drop.
            var ide = Weighted.RandomID(_economyDrops);
            if (ide >= 0 && ide < _economyDrops.Count)
                return _economyDrops[ide].Drops;

        }
        // An item drop covers the rest of the range and any failed economy pick.
        return new List<IDrop>() { new CItemDrop(RandomItem) };
	}
	
	private IItem RandomItem
	{
		get
		{
			List<IItem> items = ItemFactory.AllItems;
			// An ID outside the item list gives ItemFactory.Empty instead of throwing.
			int itemId = Weighted<int>.Random(_items);
			if (itemId < 0 || itemId >= items.Count)
				return ItemFactory.Empty;
			return items[itemId];
		}
	}
}

/// <summary>
/// Returned when the collection fails to load; it gives no view for any ID.
/// </summary>
public class NullChestViewProvider : IChestViewProvider
{
    public UnityEngine.GameObject GetChestView(int id)
    {
        return null;
    }
}


/// <summary>
/// Returned when the collection fails to load; every lookup gets the same NullChestBalance.
/// </summary>
public class NullChestBalanceCollection : IChestBalanceCollection
{
    IChestBalance _balance = new NullChestBalance();

    public IChestBalance TreasureSnailBalance
    {
        get {
            return _balance;
        }
    }
    public IChestBalance GetBalance(PieceUtils.EType chest)
    {
        return _balance;
    }
    public IChestBalance GetBalance(int id)
    {
        return _balance;
    }
}


public class ChestBalanceCollection : MonoBehaviour, IChestViewProvider, IChestBalanceCollection
{
    public const string K_DEFAULT_PATH = "GlobalData/ChestBalance";

    /// <summary>
    /// Filled on first access to Default and DefaultViewProvider. Each one loads the asset
    /// separately.
    /// </summary>
    static IChestBalanceCollection _chestBalance;
    static IChestViewProvider _chestViewProvider;

    [SerializeField]
    ChestBalance _treasureSnail= new ChestBalance();

    [SerializeField]
    List<ChestBalance> _balances = new List<ChestBalance>();

    /// <summary>
    /// A separate balance that is not indexed by chest type.
    /// </summary>
    public IChestBalance TreasureSnailBalance
    {
        get{ return _treasureSnail; }
    }

    public static IChestBalanceCollection Default
    {
        get
        {
            // A failed load caches the null collection, so the load is not tried again.
            if (_chestBalance == null)
            {
                _chestBalance = StartDefaultBalanceReader();

            }
            return _chestBalance;
        }
    }


    public static IChestViewProvider DefaultViewProvider
    {
        get
        {
            if (_chestViewProvider == null)
            {
                _chestViewProvider = StartDefaultViewProvider();

            }
            return _chestViewProvider;
        }
    }


    public static IChestBalanceCollection StartDefaultBalanceReader()
    {
        var collection = Resources.Load<ChestBalanceCollection>(K_DEFAULT_PATH);
        if (collection != null)
            return collection;
        Debug.LogError("Cant find Default Chest Balance the file should be located at: Assets/Resources/GlobalData/ChestBalance");
        return new NullChestBalanceCollection();
    }
    public static IChestViewProvider StartDefaultViewProvider()
    {
        var collection = Resources.Load<ChestBalanceCollection>(K_DEFAULT_PATH);
        if (collection != null)
            return collection;
        Debug.LogError("Cant find Default Chest View Provider the file should be located at: Assets/Resources/GlobalData/ChestBalance");
        return new NullChestViewProvider();
    }


    public IChestBalance GetBalance(PieceUtils.EType chest)
    {
        // The chest type's position in PieceUtils.Chests is used as the index into _balances, so
        // the two lists must share the same order. A type not found there fails the range check in
        // GetBalance(int).
        var codes = PieceUtils.Chests;
        int index = codes.IndexOf(chest);
        return GetBalance(index);
    }

    public UnityEngine.GameObject GetChestView(int id)
    {
        if (id >= 0 && id < _balances.Count)
        {
            return _balances[id].View;
        }
        return null;
    }

    /// <summary>
    /// Out-of-range IDs are logged and get a new NullChestBalance on each call.
    /// </summary>
    public IChestBalance GetBalance(int id)
    {
        if (id >= 0 && id < _balances.Count)
        {
            return _balances[id];
        }
        Debug.LogError("Cant find chest Balance for chest " + id);
        return new NullChestBalance();
    }
}
