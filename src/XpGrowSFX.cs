/*
 * Plays a clip repeatedly while experience grows, more often as the growth speed rises.
 */
using UnityEngine;

[System.Serializable]
public class XpGrowSFX {
	[SerializeField] private RandomClipFX _sfx;

	private float _lastPlay;

	[SerializeField] private float _minInterval = 0.1f;
	[SerializeField] private float _maxInterval = 1f;
	[SerializeField] private float _maxSpeed = 1f;
	[SerializeField] private float _minSpeed = 0.01f;
	[SerializeField] private float _functionPower = 0.5f;

	public void Update(float speed) {
		Update(speed, Vector3.zero);
	}

	public void Update(float speed, Vector3 pos) {
		if(speed < _minSpeed) {
			return;
		}

		// Example with min 0.01, max 1 and power 0.5: speed 0.26 gives 0.2525. The square root of
		// that is about 0.5025, so the interval is 1 + 0.5025*(0.1-1), about 0.55 s.
		float intensity = Mathf.Clamp01((speed - _minSpeed) / (_maxSpeed - _minSpeed));
		intensity = Mathf.Pow(intensity, _functionPower);

		float interval = _maxInterval + intensity * (_minInterval - _maxInterval);

		// Uses unscaled time, so the pacing does not change with the game's time scale.
		if(_lastPlay + interval < Time.unscaledTime) {
			_sfx.PlaySomeClip(pos, null, 0f);
			_lastPlay = Time.unscaledTime;
		}
	}
}
