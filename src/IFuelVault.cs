/// <summary>
/// Fuel amount and cap, with fuel added as an unsigned value.
/// </summary>
public interface IFuelVault {
    ulong Fuel { get; }
    ulong MaxFuel { get; }

    void GiveFuel(uint fuel);
}
