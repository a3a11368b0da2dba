/*
 * A level action that, when started, queues itself as a dialog line for its actor in DialogSystem.
 * It carries the text code and pacing settings the dialog balloon reads. Stopping does nothing,
 * and it is never repeated on retry.
 */
using UnityEngine;

public class DialogAction : BaseLevelAction, IDialogLine {

    public string TextCode { get; private set; }
	public int CharsPerSecond { get; private set; }
	public float PeriodDelay { get; private set; }
	public bool IsTimed { get; private set; }
	public float ExhibitionTime { get; private set; }
	private IDialogActor _actor;

	public const int DEFAULT_CHARACTERS_PER_SECONDS = 30;
	public const float DEFAULT_PERIOD_DELAY = 0.35f;

    public DialogAction(IDialogActor actor, string textCode, int charsPerSecond = DEFAULT_CHARACTERS_PER_SECONDS, float periodDelay = DEFAULT_PERIOD_DELAY, bool isTimed = false, float exhibitionTime = float.MaxValue) {
		_actor = actor;
		TextCode = textCode;
		// A non-positive rate falls back to 30 characters per second. A negative period delay
		// falls back to 0.35, while zero is kept. ExhibitionTime defaults to float.MaxValue.
		CharsPerSecond = charsPerSecond <= 0 ? DEFAULT_CHARACTERS_PER_SECONDS : charsPerSecond;
		PeriodDelay = periodDelay < 0f ? DEFAULT_PERIOD_DELAY : periodDelay;
		IsTimed = isTimed;
		ExhibitionTime = exhibitionTime;
	}

	public sealed override bool RepeatOnRetry { get { return false; } }

	protected sealed override void Start()
    {
        DialogSystem.Enqueue(this, _actor);
    }

    protected override void Stop()
    {
		StopImediatly();
	}

    protected override void StopImediatly()
    {
	}

	public override string ToString()
	{
		return string.Format("[Dialog:{0},{1},{2},{3},{4},{5}]", _actor, TextCode, CharsPerSecond, PeriodDelay, IsTimed, ExhibitionTime);
	}
}
