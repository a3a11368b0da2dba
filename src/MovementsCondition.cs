/*
 * Counts movements reported by the run's OnMovementExecuted relay up to a set number, with
 * Completed true once that many have happened; the snapshot pair saves and restores the counter.
 */
using UnityEngine;

public class MovementsCondition : BaseCondition {

    private int _movementsCounter;
    private int _movements;
    private int _snapshot;

    public MovementsCondition(int movements) {
        _movements = movements;
    }

    public override void Reset() {
        _snapshot = _movementsCounter = 0;
    }

    public override void TakeSnapshot() {
        _snapshot = _movementsCounter;
    }

    public override void RevertToSnapshot() {
        _movementsCounter = _snapshot;
    }

    public override void Register(IRun run) {
        run.GameEventsRelay.OnMovementExecuted.Register(OnMovement);
    }

    public override void Unregister(IRun run) {
        run.GameEventsRelay.OnMovementExecuted.Unregister(OnMovement);
    }

    public override bool Completed {
        get {
            return _movementsCounter >= _movements;
        }
    }

    /// <summary>
    /// Stops at the limit, so the counter never passes _movements and progress events end there.
    /// </summary>
    public void OnMovement() {
        if (_movementsCounter >= _movements) { return; }
        _movementsCounter++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "MOVIMENTS_CONDITION_SUMMARY&<" + _movements;
        }
    }

    /// <summary>
    /// Shows moves left rather than moves made: 10 allowed with 3 made gives &lt;7&gt;.
    /// </summary>
    public override string ProgressCode {
        get {
            return "MOVIMENTS_CONDITION_PROGRESS&<" + Mathf.Clamp(_movements - _movementsCounter, 0, _movements) + ">";
        }
    }
}
