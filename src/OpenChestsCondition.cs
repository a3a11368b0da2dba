/*
 * Counts chest openings from the run's OnChestOpen relay toward a target; the opened piece is not
 * inspected, so every chest counts. Snapshot and reset handle the counter as in the other
 * conditions.
 */
using UnityEngine;

public class OpenChestsCondition : BaseCondition {

    private int _chestCount;
    private int _chestsToOpen;
    private int _snapshot;

    public OpenChestsCondition(int chestsToCollect) {
        _chestsToOpen = chestsToCollect;
    }

    public override void Reset() {
        _snapshot = _chestCount = 0;
    }

    public override void TakeSnapshot() {
        _snapshot = _chestCount;
    }

    public override void RevertToSnapshot() {
        _chestCount = _snapshot;
    }

    public override void Register(IRun run) {
        run.GameEventsRelay.OnChestOpen.Register(OnChestOpened);
    }

    public override void Unregister(IRun run) {
        run.GameEventsRelay.OnChestOpen.Unregister(OnChestOpened);
    }

    public override bool Completed {
        get {
            return _chestCount >= _chestsToOpen;
        }
    }

    /// <summary>
    /// Returns early at the target, so the count caps there and no further progress events are
    /// raised.
    /// </summary>
    private void OnChestOpened(IPiece piece) {
        if (_chestCount >= _chestsToOpen) { return; }
        _chestCount++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "OPEN_CHEST_SUMMARY&<" + _chestsToOpen;
        }
    }

    /// <summary>
    /// Example: 2 of 3 chests gives OPEN_CHEST_PROGRESS&amp;&lt;2&gt;&amp;&lt;3&gt;.
    /// </summary>
    public override string ProgressCode {
        get {
            return "OPEN_CHEST_PROGRESS&<" + Mathf.Clamp(_chestCount, 0, _chestsToOpen) + ">&<" + _chestsToOpen + ">";
        }
    }
}
