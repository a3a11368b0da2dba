/// <summary>
/// Lists slot statuses and adds spike traps, timed poison clouds or anomalies.
/// </summary>
public interface ISlotStatusFactory
{
    SlotStatusInstance this[int i] { get; }
    int Count { get; }

    void AddSpikeTrap(PiecePosition pos);
    void AddPoisonCloud(PiecePosition pos, IDuration duration);
    void AddAnomaly(PiecePosition pos, int damageIntensity, IDuration duration);
}
