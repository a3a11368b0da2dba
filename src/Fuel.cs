/// <summary>
/// Transaction wich require gold only
/// </summary>
public class GoldTransaction : GoldAndFuelTransaction
{
    public GoldTransaction(uint goldPrice)
        : base(goldPrice, 0)
    { }
}

/// <summary>
/// Transaction wich require fuel only
/// </summary>
public class FuelTransaction : GoldAndFuelTransaction
{
    public FuelTransaction(uint fuelPrice)
        : base(0, fuelPrice)
    { }
}

/// <summary>
/// Transaction wich require fuel and/or gold
/// </summary>
public class GoldAndFuelTransaction : IEconomyTransaction
{
    public GoldAndFuelTransaction(uint goldPrice, uint fuelPrice)
    {
        GoldPrice = goldPrice;
        FuelPrice = fuelPrice;
    }

    public uint GoldPrice
    {
        get;
        private set;
    }
    public uint FuelPrice
    {
        get;
        private set;
    }
}
