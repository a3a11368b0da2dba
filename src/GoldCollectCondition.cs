/*
 * Tracks gold gained through the party economy's OnGoldValueChanged event until a target amount is
 * reached. Register and Unregister ignore the run and subscribe on PartyManager's party, and the
 * snapshot pair saves and restores the running total.
 */
using UnityEngine;

public class GoldCollectCondition : BaseCondition {

    private int _goldCount;
    private int _goldToCollect;
    private int _snapshot;

    public GoldCollectCondition(int goldToCollect) {
        _goldToCollect = goldToCollect;
    }

    public override void TakeSnapshot() {
        _snapshot = _goldCount;
    }

    public override void RevertToSnapshot() {
        _goldCount = _snapshot;
    }

    public override void Reset() {
        _snapshot = _goldCount = 0;
    }

    public override void Register(IRun run) {
        PartyManager.Party.Economy.OnGoldValueChanged.Register(OnGoldCollected);
    }

    public override void Unregister(IRun run) {
        PartyManager.Party.Economy.OnGoldValueChanged.Unregister(OnGoldCollected);
    }

    public override bool Completed {
        get {
            return _goldCount >= _goldToCollect;
        }
    }

    /// <summary>
    /// Non-positive changes are skipped, so spending never lowers progress; the last gain can
    /// overshoot, e.g. 90 of 100 plus 30 gives 120, which ProgressCode clamps to 100.
    /// </summary>
    private void OnGoldCollected(int gold) {
        if (gold <= 0 || _goldCount >= _goldToCollect) { return; }
        _goldCount += gold;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "GOLD_COLLECT_SUMMARY&<" + _goldToCollect;
        }
    }

    public override string ProgressCode {
        get {
            return "GOLD_COLLECT_PROGRESS&<" + Mathf.Clamp(_goldCount, 0, _goldToCollect) + ">&<" + _goldToCollect + ">";
        }
    }

}
