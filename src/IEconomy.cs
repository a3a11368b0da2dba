/// <summary>
/// A gold and fuel store that applies transactions and reports value changes.
/// </summary>
public interface IEconomy : IGoldVault, IFuelVault {
    ITransactionResult Make(IEconomyTransaction t);
    IEventRegister<int> OnGoldValueChanged { get; }
    IEventRegister<int> OnFuelValueChanged { get; }
}
