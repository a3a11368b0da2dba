/*
 * Combines several color sources into one SpriteRenderer color: callers set the alpha, power,
 * animator and base viking tints, and the serialized specific color is checked each frame,
 * including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteColorControl : MonoBehaviour {
	private SpriteRenderer _sprite;
	private Color _lastSpecificColor;

	[SerializeField]
	private Color _specificColor = Color.white;
	private float _power = 1f;
	private float _alpha = 1f;
	private Color _animatorColor = Color.white;
	private Color _vikingBaseColor = Color.white;
	private Color _color;

	public void SetAlpha(float alpha) {
		_alpha = alpha;
		UpdateColor();
	}

	public void SetPower(float power) {
		_power = power;
		UpdateColor();
	}

	public void SetAnimatorColor(Color color) {
		if(_animatorColor == color) {
			return;
		}
		_animatorColor = color;
		UpdateColor();
	}

	public void SetBaseVikingColor(Color color) {
		if(_vikingBaseColor == color) {
			return;
		}
		_vikingBaseColor = color;
		UpdateColor();
	}

	/// <summary>
	/// Finds or adds the control on the renderer's object and binds it to that renderer, so callers
	/// share one instance per object.
	/// </summary>
	public static SpriteColorControl Get(SpriteRenderer render) {
		SpriteColorControl control = render.GetComponent<SpriteColorControl>();
		if(control == null) {
			control = render.gameObject.AddComponent<SpriteColorControl>();
		}
		control._sprite = render;
		return control;
	}

	private void UpdateColor() {
		if(_sprite == null) {
			_sprite = GetComponent<SpriteRenderer>();
		}
		if(_sprite == null) {
			return;
		}
		// RGB multiplies all three tints by power, while alpha uses the alpha value instead, e.g.
		// white tints with power 0.5 give gray 0.5 at full opacity.
		_color.r = _specificColor.r * _animatorColor.r * _vikingBaseColor.r * _power;
		_color.g = _specificColor.g * _animatorColor.g * _vikingBaseColor.g * _power;
		_color.b = _specificColor.b * _animatorColor.b * _vikingBaseColor.b * _power;
		_color.a = _specificColor.a * _animatorColor.a * _vikingBaseColor.a * _alpha;
		_sprite.color = _color;
		// Recording the specific color lets Update skip recomputing until that color is edited.
		_lastSpecificColor = _specificColor;
	}

	private void Update() {
		if(_specificColor != _lastSpecificColor) {
			UpdateColor();
		}
	}
}
