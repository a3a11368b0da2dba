/*
 * Tracks damage to a boss through the static LogicBeastSnailPiece.GLOBAL_LIFE, which Reset,
 * Register and Unregister all set to 40. The snapshot pair saves and restores that shared static,
 * so a revert changes it for every reader.
 */
using UnityEngine;

public class KillBossCondition : BaseCondition {

    private PieceUtils.EType _pieceType;
    private int _snapshot;

    public KillBossCondition() {   }

    public override void TakeSnapshot() {
        _snapshot = LogicBeastSnailPiece.GLOBAL_LIFE;
    }

    public override void RevertToSnapshot() {
        LogicBeastSnailPiece.GLOBAL_LIFE = _snapshot;
    }

    public override void Reset() {
        LogicBeastSnailPiece.GLOBAL_LIFE = 40;
    }

    public override void Register(IRun run) {
        Reset();        
    }

    public override void Unregister(IRun run) {
        Reset();
    }

    public override bool Completed {
        get {
            return CurrentDamageCount >= 40;
        }
    }

    /// <summary>
    /// Damage dealt is 40 minus the remaining life, clamped: life 15 gives 25 and life -3 gives 40,
    /// so Completed holds once life reaches 0 or less.
    /// </summary>
    private int CurrentDamageCount {
        get {
            return Mathf.Clamp(40 - LogicBeastSnailPiece.GLOBAL_LIFE, 0, 40);
        }
    }

    public override string ExplanationCode {
        get {
            return "KILL_BOSS_SUMMARY&<" + CurrentDamageCount + ">&<" + 40 + ">";
        }
    }

    public override string ProgressCode {
        get {
            return "KILL_BOSS_PROGRESS&<" + CurrentDamageCount + ">&<" + 40 + ">";
        }
    }
}
