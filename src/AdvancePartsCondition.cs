/*
 * Counts finished stages toward a goal set at construction. Register zeroes the count and
 * subscribes StageFinish to the run's OnStageFinish event; each call adds one and raises a
 * progress event, and TakeSnapshot and RevertToSnapshot save and restore the count.
 */
using UnityEngine;

public class AdvancePartsCondition : BaseCondition {

    private int _advancesGoal;
    private int _advances;
    private int _snapshot;

    public AdvancePartsCondition(int advances) {
        _advancesGoal = advances;
    }

    public override void TakeSnapshot() {
        _snapshot = _advances;
    }

    public override void RevertToSnapshot() {
        _advances = _snapshot;
    }

    public override void Reset() {
        _snapshot = _advances = 0;
    }

    public override bool Completed {
        get {
            return _advances >= _advancesGoal;
        }
    }

    public override string ExplanationCode {
        get {
            return "ADVANCE_OBJECTIVE_SUMMARY&<" + _advancesGoal;
        }
    }

    public override string ProgressCode {
        get {
            return "ADVANCE_OBJECTIVE_PROGRESS&<" + Mathf.Clamp(_advances, 0, _advancesGoal) + ">&<" + _advancesGoal + ">";
        }
    }

    /// <summary>
    /// Zeroes the count before subscribing but leaves _snapshot as it was.
    /// </summary>
    public override void Register(IRun run) {
        _advances = 0;
        run.Events.OnStageFinish.Register(StageFinish);
    }

    public override void Unregister(IRun run) {
        run.Events.OnStageFinish.Unregister(StageFinish);
    }

    /// <summary>
    /// Nothing stops counting at the goal, so the count can pass it; ProgressCode clamps, e.g. goal
    /// 3 with 5 advances shows 3 of 3.
    /// </summary>
    public void StageFinish(ILevel level) {
        _advances++;
        TriggerProgressChanged();
    }
}
