/// <summary>
/// Gold amount and cap, with gold added as an unsigned value.
/// </summary>
public interface IGoldVault {
    ulong Gold { get; }
    ulong MaxGold { get; }

    void GiveGold(uint gold);
}
