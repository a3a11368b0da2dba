/*
 * Sets one audio mixer volume from two buttons. A short click steps the level by a tenth, and
 * holding one button drives the animated level toward 0 or 1. The 0–1 level maps onto -80..0 dB
 * through a power curve. Every animator update writes the mixer, refreshes the percent label and
 * beeps on each new whole percent.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Controller for setting an audio mixer volume with left and right buttons
/// </summary>
public class AudioGroupController
	:
		MonoBehaviour
{
	/// <summary>
	/// A click counts as a step only if it arrives within this many seconds of its press; longer
	/// presses are treated as holds.
	/// </summary>
	const float	CLICK_TIME_INTERVAL = 0.5f;
	const float	CLICK_VALUE = 0.1f;
	/// <summary>
	/// From01ToDB uses 0.2, the reciprocal of this value, so both must change together or the two
	/// conversions stop being inverses.
	/// </summary>
	const float	POWER_FUNCTION = 5;

	[SerializeField]
	private OverlapToleranceRandomClipFX	_click;
	[SerializeField]
	private OverlapToleranceRandomClipFX	_beep;
	[SerializeField]
	private K10Button	_left;
	[SerializeField]
	private K10Button	_right;
	[SerializeField]
	private tk2dTextMesh	_text;
	[SerializeField]
	private AudioMixer	_mixer;
	[SerializeField]
	private string		_valueName = "MusicVolume";
	[SerializeField]
	private FloatAnimator	_value = new FloatAnimator(0.0f);

	private bool	_leftState = false;
	private bool	_rightState = false;
	private float	_leftTime;	//Time when left state was set to true
	private float	_rightTime;	//Time when right state was set to true
	/// <summary>
	/// Starts at an impossible percent so the first UpdateValue always writes the label.
	/// </summary>
	private int		_lastValue = -100;

	void	Start()
	{
		_left.OnPressEvent.Register(PressLeft);
		_left.OnReleaseEvent.Register(ReleaseLeft);
		_left.OnClickEvent.Register(LeftClick);
		_right.OnPressEvent.Register(PressRight);
		_right.OnReleaseEvent.Register(ReleaseRight);
		_right.OnClickEvent.Register(RightClick);
		float	value;
		// Reads the current mixer level so the buttons and label start from what is already
		// playing.
		_mixer.GetFloat(_valueName, out value);
		_value.Start(FromDBTo01(value));
		_value.Updater = new UpdaterOnDemand(this);
		_value.OnValueUpdate.Register(OnValueUpdate);
		// The first update passes false so no beep sounds on startup.
		UpdateValue(FromDBTo01(value), false);
	}

	void	PressLeft()
	{
		Debug.Log("PressLeft " + name);
		_leftState = true;
		OnStateChanged();
		_leftTime = Time.realtimeSinceStartup;
	}

	void	PressRight()
	{
		Debug.Log("PressRight " + name);
		_rightState = true;
		OnStateChanged();
		_rightTime = Time.realtimeSinceStartup;
	}

	void	ReleaseLeft()
	{
		Debug.Log("ReleaseLeft " + name);
		_leftState = false;
		OnStateChanged();
	}

	void	ReleaseRight()
	{
		Debug.Log("ReleaseRight " + name);
		_rightState = false;
		OnStateChanged();
	}

	void	LeftClick()
	{
		Debug.Log("LeftClick " + (_leftTime + CLICK_TIME_INTERVAL) + " < " + Time.realtimeSinceStartup);
		_leftState = false;
		// Example: pressed at 10.0 and clicked at 10.3 gives a step; clicked at 10.7 gives none,
		// because the hold has already moved the value.
		if (_leftTime + CLICK_TIME_INTERVAL < Time.realtimeSinceStartup)
			return;
		// The value after the step is kept within 0..1.
		_value.Start(Mathf.Max(0f, _value.Value - CLICK_VALUE));
		if (_click != null)
			_click.PlayUnrepeated(transform.position, null);
	}

	void	RightClick()
	{
		_rightState = false;
		if (_rightTime + CLICK_TIME_INTERVAL < Time.realtimeSinceStartup)
			return;
		_value.Start(Mathf.Min(1f, _value.Value + CLICK_VALUE));
		if (_click != null)
			_click.PlayUnrepeated(transform.position, null);
	}

	void	OnStateChanged()
	{
		float	value = _value.Value;
		// Holding only one button aims at that end of the range; holding both or neither freezes
		// the target at the current value.
		if (_leftState && !_rightState)
			value = 0;
		if (_rightState && !_leftState)
			value = 1;
		_value.DesiredValue = value;
	}

	float	From01ToDB(float value01)
	{
		// Example: 0.5 gives 0.5^0.2 ≈ 0.871, so -80 + 69.6 ≈ -10.4 dB; 0 gives -80 dB and 1 gives
		// 0 dB.
		return -80 + Mathf.Pow(value01, 0.2f) * 80;
	}

	float	FromDBTo01(float valueDB)
	{
		// Inverse of From01ToDB: -10.4 dB gives (69.6/80)^5 ≈ 0.5.
		return Mathf.Pow((valueDB + 80) / 80, POWER_FUNCTION);
	}

	void	OnValueUpdate(float vol)
	{
		UpdateValue(vol, true);
	}

	void	UpdateValue(float vol, bool playSound)
	{
		// At either end the matching button is disabled, and the next lines drop its hold state so
		// OnStateChanged stops aiming past the limit.
		_left.enabled = vol > 0;
		_right.enabled = vol < 1;
		_leftState = _leftState && _left.enabled;
		_rightState = _rightState && _right.enabled;
		_mixer.SetFloat(_valueName, From01ToDB(vol));
		// The mixer gets every fractional value, but the label and beep change only when the
		// rounded percent does.
		int	intVal = Mathf.RoundToInt(vol * 100);
		if (_lastValue != intVal)
		{
			_lastValue = intVal;
			_text.text = intVal.ToString() + "%";
			_text.Commit();
			if (playSound && _beep != null)
				_beep.PlayUnrepeated(transform.position, null);
		}
	}
}
