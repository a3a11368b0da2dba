/*
 * Makes a star sprite pulse in size. Awake stores the starting scale and a random phase offset,
 * and each frame Update multiplies that scale by a Perlin-noise factor of about 0.6 to 1.4 that
 * drifts with time.
 */
using UnityEngine;

public class ConstelationStar : MonoBehaviour {
	SpriteRenderer _sprite;
	Color _color = Color.white;
	float _base;

	Vector3 _baseScale;

	void Awake() {
		_baseScale = transform.localScale;
		_sprite = GetComponent<SpriteRenderer>( );
		_color = _sprite.color;
		_base = K10Random.Value * 100;
	}

	public void SetColor(Color color) {
		_color = color;
		// SetColor can be called before Awake has cached the renderer, so the renderer is looked
		// up here if it is still missing.
		if (_sprite == null) {
			_sprite = GetComponent<SpriteRenderer>( );
		}
		_sprite.color = color;
	}
	static float RandomContinuos(float baseVal, float bx, float by) {
		float value = baseVal + Time.time;
		return ((Mathf.PerlinNoise( value * bx, value * by )) - 0.5f) * 2;
	}
	void Update() {
		transform.localScale = _baseScale * (1 + RandomContinuos(_base,0.98f, 0.99f )*0.4f);
	}
}
