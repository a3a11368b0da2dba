/*
 * Counts kills of one piece type, reported through the run's OnEnemyKilled relay, toward a kill
 * target. Each killed piece is mapped with PieceUtils.ToEnum and compared to the chosen type; the
 * snapshot pair saves and restores the count, and Reset clears both.
 */
using UnityEngine;

public class HuntCondition : BaseCondition {

    private int _enemiesCount;
    private int _enemiesToKill;
    private PieceUtils.EType _pieceType;
    private int _snapshot;

    public HuntCondition(int kills, PieceUtils.EType pieceType) {
        _enemiesToKill = kills;
        _pieceType = pieceType;
    }

    public override void TakeSnapshot() {
        _snapshot = _enemiesCount;
    }

    public override void RevertToSnapshot() {
        _enemiesCount = _snapshot;
    }

    public override void Reset() {
        _snapshot = _enemiesCount = 0;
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
    /// Checking Completed first stops counting at the target, so the count never exceeds it and
    /// later kills raise no progress event.
    /// </summary>
    private void OnPieceKilled(IPiece piece) {
        if (Completed) { return; }
        if (PieceUtils.ToEnum(piece) != _pieceType) { return; }
        _enemiesCount++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "DEFEAT_SPECIFIC_SUMMARY&<" + _enemiesToKill + "&" + _pieceType.ToString();
        }
    }

    public override string ProgressCode {
        get {
            // Puts the type name before the clamped count and the target.
            return "DEFEAT_SPECIFIC_PROGRESS&" + _pieceType.ToString() + "&<" + Mathf.Clamp(_enemiesCount, 0, _enemiesToKill) + ">&<" + _enemiesToKill + ">";
        }
    }

}
