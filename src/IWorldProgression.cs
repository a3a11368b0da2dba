/// <summary>
/// Player progress across the world map and missions: which missions are open or cleared, and which
/// nodes are cleared, acquired or reachable. It also keeps an int state for each node or each
/// origin-destination pair, with ways to remove a clear or reset an acquire.
/// </summary>
public interface IWorldProgression : IWorldNodeProgressionData
{
    IGuiTips Tips { get; }

    bool IsOpen(IMission mission);

    IMissionProgressionInfo GetMissionProgression(IMission mission);
    bool Cleared(IMission playtrough);

    bool ClearedNode(string name);
    void Clear(IWorldNode node);
    bool Cleared(IWorldNode node);

    void Acquire(IWorldNode node);
    bool CanReach(IWorldNode node);
    bool IsAcquired(IWorldNode node);

    int LastState(IWorldNode origin, IWorldNode destination);

    void LastSetState(IWorldNode origin, IWorldNode destination, int state);

    void RemoveClear(IWorldNode node);

    void ResetAcquire(IWorldNode node);
}
