/*
 * Chooses one of three behaviours for a background light on Awake, each equally likely: steady on,
 * flickering, or off. The chosen coroutine writes alpha to a ColorAnimator, whose colour updates
 * are copied into the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipBackgroundLightController: MonoBehaviour {

	private ColorAnimator _color;
	private SpriteRenderer _sprite;

	private float _workingChance = 1F;
	private float _damagedChance = 1F;
	private float _brokenChance = 1F;

	private float _minIntervalWork = 5F;
	private float _maxIntervalWork = 25F;
	private float _minShortCircuitTime = 0.3F;
	private float _maxShortCircuitTime = 2F;
	private float _ShortCircuitFrequency = 120F;

	void Awake() {
		_sprite = GetComponent<SpriteRenderer>();
		_color = new ColorAnimator(new UpdaterOnDemand(this), 2000, 2000, 2000);
		_color.OnColorUpdate.Register(UpdateColor);

		float sum = _workingChance + _damagedChance + _brokenChance;
		// Weighted choice over a total of 3. A roll of 1.7 is past the working share of 1 but
		// under 2, so the light flickers.
		float value = K10Random.Value * sum;
		if(value < _workingChance) {
			StartCoroutine(Working());
		} else if(value < _workingChance + _damagedChance) {
			StartCoroutine(Damaged());
		} else {
			StartCoroutine(Broken());
		}
	}

	private void UpdateColor(Color color) {
		_sprite.color = color;
	}

	IEnumerator Working() {
		_color.SetAlpha(1F);
		_sprite.enabled = true;
		yield return null;
	}

	IEnumerator Damaged() {
		_sprite.enabled = true;
		while(true) {
			_color.SetAlpha(1F);
			// Stays fully lit for 5 to 25 seconds between bursts of flicker.
			yield return new WaitForSeconds(Random.Range(_minIntervalWork, _maxIntervalWork));

			float accTime = Random.Range(_minShortCircuitTime, _maxShortCircuitTime);

			while(accTime > 0F) {
				// Sine plus 3, divided by 4, keeps alpha between 0.5 and 1, so the light dims
				// during a burst but never goes out.
				_color.SetAlpha((Mathf.Sin(accTime * _ShortCircuitFrequency / Mathf.PI * 2F) + 3F) / 4F);
				accTime -= Time.deltaTime;
				yield return null;
			}
		}
	}

	IEnumerator Broken() {
		_color.SetAlpha(0F);
		_sprite.enabled = false;
		yield return null;
	}
}
