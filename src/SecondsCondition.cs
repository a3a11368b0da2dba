/// <summary>
/// Accumulates elapsed seconds from the run's OnTimerIncrease relay toward a whole-second limit,
/// with Completed true once the float total reaches it. Updates stop once the limit is reached,
/// though the last one may overshoot it. ProgressCode shows the remaining time as minutes and
/// seconds, e.g. limit 90 with 15.5 elapsed leaves 74.5, shown as 1:14. The snapshot pair saves and
/// restores the float total, and Reset zeroes both.
/// </summary>
public class SecondsCondition : BaseCondition {

    private float _secondsCounter;
    private int _seconds;
    private float _snapshot;

    public SecondsCondition(int seconds) {
        _seconds = seconds;
    }

    public override void Reset() {
        _snapshot = _secondsCounter = 0;
    }

    public override void TakeSnapshot() {
        _snapshot = _secondsCounter;
    }

    public override void RevertToSnapshot() {
        _secondsCounter = _snapshot;
    }

    public override void Register(IRun run) {
        run.GameEventsRelay.OnTimerIncrease.Register(OnTimerUpdated);
    }

    public override void Unregister(IRun run) {
        run.GameEventsRelay.OnTimerIncrease.Unregister(OnTimerUpdated);
    }

    public override bool Completed {
        get {
            return _secondsCounter >= _seconds;
        }
    }

    public void OnTimerUpdated(float increaseSeconds) {
        if (_secondsCounter >= _seconds) { return; }
        _secondsCounter += increaseSeconds;
        TriggerProgressChanged();
    }

    public override string ExplanationCode {
        get {
            return "SECONDS_CONDITION_SUMMARY&<" + _seconds;
        }
    }

    public override string ProgressCode {
        get {
            float secondsLeft = UnityEngine.Mathf.Clamp(_seconds - _secondsCounter, 0, _seconds);
            return "SECONDS_CONDITION_PROGRESS&<" + (int)(secondsLeft / 60) + ":" + (int)(secondsLeft % 60);
        }
    }

}
