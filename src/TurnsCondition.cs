/*
 * Counts turns from the run's OnTurnExecuted relay, through OnMovement, up to a set number, with
 * Completed true once the limit is reached; the snapshot pair saves and restores the count.
 */
using UnityEngine;

public class TurnsCondition : BaseCondition {

    private int _turnsCounter;
    private int _turns;
    private int _snapshot;

    public TurnsCondition(int turns) {
        _turns = turns;
    }

    public override void Reset() {
        _snapshot = _turnsCounter = 0;
    }

    public override void TakeSnapshot() {
        _snapshot = _turnsCounter;
    }

    public override void RevertToSnapshot() {
        _turnsCounter = _snapshot;
    }

    public override void Register(IRun run) {
        run.GameEventsRelay.OnTurnExecuted.Register(OnMovement);
    }

    public override void Unregister(IRun run) {
        run.GameEventsRelay.OnTurnExecuted.Unregister(OnMovement);
    }

    public override bool Completed {
        get {
            return _turnsCounter >= _turns;
        }
    }

    /// <summary>
    /// Ignores turns after the limit so the counter never passes _turns.
    /// </summary>
    public void OnMovement() {
        if (_turnsCounter >= _turns) { return; }
        _turnsCounter++;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "TURNS_CONDITION_SUMMARY&<" + _turns;
        }
    }

    public override string ProgressCode {
        get {
            // Shows turns left: 20 allowed with 5 taken gives <15>.
            return "TURNS_CONDITION_PROGRESS&<" + Mathf.Clamp(_turns - _turnsCounter, 0, _turns) + ">";
        }
    }

}
