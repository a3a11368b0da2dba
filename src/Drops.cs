/// <summary>
/// Three IDrop kinds that pay out when collected: gold or fuel into the party's Economy, or an item
/// into Backpack.Instance. Each Collect passes the payload on, then sets IsCollected. Tag picks the
/// TransformTag category, and IsItem is true only for the item drop.
/// </summary>
public class GoldDrop : IDrop
{
    private IVikingParty _party;
    private uint _goldCount;

    public GoldDrop(IVikingParty party, uint goldCount, string spriteName)
    {
        _goldCount = goldCount;
        _party = party;
        Name = spriteName;
    }

    /// <summary>
    /// Collect does not test IsCollected, so each call gives the gold again; any cap is left to the
    /// economy.
    /// </summary>
    public void Collect()
    {
        _party.Economy.GiveGold(_goldCount);
        IsCollected = true;
    }


    public string Name
    {
        get;
        private set;
    }

    public bool IsCollected
    {
        get;
        private set;
    }

    public bool IsItem
    {
        get { return false; }
    }

    public TransformTag.ETransformTag Tag
    {
        get { return TransformTag.ETransformTag.GOLD_COLLECTION; }
    }
}

public class FuelDrop : IDrop
{
    private IVikingParty _party;
    private uint _fuelCount;

    public FuelDrop(IVikingParty party, uint fuelCount)
    {
        _fuelCount = fuelCount;
        _party = party;
    }

    public void Collect()
    {
        _party.Economy.GiveFuel(_fuelCount);
        InGameFuelUI.ShowSeconds(2.0f);
        IsCollected = true;
    }


    public string Name
    {
        get { return "Fuel"; }
    }

    public bool IsCollected
    {
        get;
        private set;
    }

    public bool IsItem
    {
        get { return false; }
    }

    public TransformTag.ETransformTag Tag
    {
        get { return TransformTag.ETransformTag.FUEL_COLLECTION; }
    }
}

public class CItemDrop : IDrop
{
    IItem m_item;

    public CItemDrop(IItem item)
    {
        m_item = item;
    }
    public void Collect()
    {
        Backpack.Instance.GiveItem(m_item);
        IsCollected = true;
    }

    public string Name
    {
        // Name comes from the item's ToString, unlike the sprite name given to GoldDrop and the
        // fixed "Fuel" string.
        get { return m_item.ToString(); }
    }

    public bool IsCollected
    {
        get;
        private set;
    }

    public bool IsItem
    {
        get { return true; }
    }

    public TransformTag.ETransformTag Tag
    {
        get { return TransformTag.ETransformTag.BACKPACK; }
    }
}
