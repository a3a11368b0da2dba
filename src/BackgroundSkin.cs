/*
 * BackgroundSkin is a serializable set of five background colours. BackgroundSkinBlend keeps three
 * skins: current, start and desired. Blend snapshots current as the start and copies the target
 * into desired. Each Update call then eases current from start toward desired over the animation
 * time, returning false once finished so the caller can stop reapplying colours.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundSkin
{
	[SerializeField]
	private Color _gradient;
	[SerializeField]
	private Color _backFog;
	[SerializeField]
	private Color _frontFog;
	[SerializeField]
	private Color _stars;
	[SerializeField]
	private Color _trails;

	public Color Gradient {
		get {
			return _gradient;
		}
		set {
			_gradient = value;
		}
	}

	public Color BackFog {
		get {
			return _backFog;
		}
		set {
			_backFog = value;
		}
	}

	public Color FrontFog {
		get {
			return _frontFog;
		}
		set {
			_frontFog = value;
		}
	}

	public Color Stars {
		get {
			return _stars;
		}
		set {
			_stars = value;
		}
	}

	public Color Trails {
		get {
			return _trails;
		}
		set {
			_trails = value;
		}
	}

	
}

public class BackgroundSkinBlend
{
	/// <summary>
	/// Three separate objects whose fields are copied by Set, so animating _current never changes
	/// the start, the target or a skin passed in.
	/// </summary>
	private BackgroundSkin _current = new BackgroundSkin();
	private BackgroundSkin _start = new BackgroundSkin();
	private BackgroundSkin _desired = new BackgroundSkin();

	private float _accTime = 0;
	private float _animTime = 0.5f;

	public BackgroundSkinBlend( BackgroundSkin skin)
	{
		Set(skin, _current);
		Set(skin, _start);
		Set(skin, _desired);
		// Marks the animation as already finished, so Update returns false until Blend is called.
		_accTime = _animTime;
	}

	public BackgroundSkin Current 
	{
		get {
			return _current;
		}
		set {
			Set(value, _current);
		}
	}

	public float AnimTime 
	{
		set {
			// Keeps the same progress fraction: 0.25 elapsed of 0.5 becomes 0.5 of 1.0 when the
			// time is set to 1.0.
			_accTime = _accTime * value / _animTime;
			_animTime = value;
		}
	}

	private void Set( BackgroundSkin value, BackgroundSkin setted) 
	{
		setted.Gradient = value.Gradient;
		setted.BackFog = value.BackFog;
		setted.FrontFog = value.FrontFog;
		setted.Stars = value.Stars;
		setted.Trails = value.Trails;
	}


	public void Blend( BackgroundSkin skin)
	{
		// Starting from the current colours lets a retarget mid-blend continue smoothly instead of
		// jumping back.
		Set (_current, _start);
		Set(skin, _desired);
		_accTime = 0;
	}

	public bool Update( float delta) 
	{
		// Once finished, Update returns false without touching any colour.
		if (_accTime >= _animTime) {
			return false;
		}
		_accTime += delta;
		// Capping the time keeps t at most 1, so the last frame lands exactly on the desired
		// colours.
		if (_accTime > _animTime) {
			_accTime = _animTime;
		}
		float t = _accTime / _animTime;
		// The eased t is passed to LerpUnclamped, so colours go past the endpoints if the easing
		// leaves 0..1.
		t = FloatAnimator.EasyInEasyOut (t, 0.75f);
		_current.Gradient = Color.LerpUnclamped(_start.Gradient, _desired.Gradient, t);
		_current.BackFog = Color.LerpUnclamped(_start.BackFog, _desired.BackFog, t);
		_current.FrontFog = Color.LerpUnclamped(_start.FrontFog, _desired.FrontFog, t);
		_current.Stars = Color.LerpUnclamped(_start.Stars, _desired.Stars, t);
		_current.Trails = Color.LerpUnclamped(_start.Trails, _desired.Trails, t);
		return true;
	}
}
