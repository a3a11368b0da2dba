/*
 * Counts kills of VIP monsters carrying a given ID, from the run's OnEnemyKilled relay, toward a
 * kill target, with the same snapshot, reset and completion rules as the other kill counters.
 */
using UnityEngine;

public class HuntVipCondition : BaseCondition {

    private int _enemiesCount;
    private int _enemiesToKill;
    private int _id;
    private int _snapshot;

    public HuntVipCondition(int kills, int id) {
        _enemiesToKill = kills;
        _id = id;
    }

    public override void Reset() {
        _snapshot = _enemiesCount = 0;
    }

    public override void TakeSnapshot() {
        _snapshot = _enemiesCount;
    }

    public override void RevertToSnapshot() {
        _enemiesCount = _snapshot;
    }

    public override void Register(IRun run) {
        run.GameEventsRelay.OnEnemyKilled.Register(OnPieceKilled);
    }

    public override void Unregister(IRun run) {
        run.GameEventsRelay.OnEnemyKilled.Unregister(OnPieceKilled);
    }

    public override bool Completed {
        get {
            return _enemiesCount >= _enemiesToKill;
        }
    }

    /// <summary>
    /// A piece counts only if Components.Get&lt;VipMonster&gt;() returns a component whose ID
    /// equals _id; plain enemies and other VIPs are skipped, and nothing is counted once the target
    /// is met.
    /// </summary>
    private void OnPieceKilled(IPiece piece) {
        if (Completed) { return; }
        VipMonster vipMonster = piece.Components.Get<VipMonster>();
        if (vipMonster == null) { return; }
        if (vipMonster.ID != _id) { return; }
        _enemiesCount++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "DEFEAT_VIP_SUMMARY&<" + _enemiesToKill;
        }
    }

    public override string ProgressCode {
        get {
            return "DEFEAT_VIP_PROGRESS&<" + Mathf.Clamp(_enemiesCount, 0, _enemiesToKill) + ">&<" + _enemiesToKill + ">";
        }
    }
}
