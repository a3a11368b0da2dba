/*
 * Counts every enemy kill reported by the run's OnEnemyKilled relay, whatever its type, up to a
 * target count; TakeSnapshot and RevertToSnapshot save and restore the count, and Reset zeroes
 * both.
 */
using UnityEngine;

public class KillEnemiesCondition : BaseCondition {

    private int _enemiesCount;
    private int _enemiesToKill;
    private int _snapshot;

    public KillEnemiesCondition(int kills) {
        _enemiesToKill = kills;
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
    /// Once Completed is true, further kills are ignored, so the count stops exactly at the target
    /// and no more progress events fire.
    /// </summary>
    private void OnPieceKilled(IPiece piece) {
        if (Completed) { return; }        
        _enemiesCount++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "DEFEAT_ENEMIES_SUMMARY&<" + _enemiesToKill;
        }
    }

    /// <summary>
    /// Example: target 10 with 4 kills gives DEFEAT_ENEMIES_PROGRESS&amp;&lt;4&gt;&amp;&lt;10&gt;.
    /// </summary>
    public override string ProgressCode {
        get {
            return "DEFEAT_ENEMIES_PROGRESS&<" + Mathf.Clamp(_enemiesCount, 0, _enemiesToKill) + ">&<" + _enemiesToKill + ">";
        }
    }

}
