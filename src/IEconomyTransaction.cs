/// <summary>
/// Gold and fuel prices of a transaction; both are unsigned, so neither can be negative.
/// </summary>
public interface IEconomyTransaction {
    uint GoldPrice { get; }
    uint FuelPrice { get; }
}
