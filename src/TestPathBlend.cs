/*
 * Each frame, blends the LineRenderer on this object toward _style over _time seconds, starting a
 * new blend whenever the field changes.
 */
using UnityEngine;

public class TestPathBlend : MonoBehaviour {

	[SerializeField]
	private WorldMapPathStyle _style;
	private WorldMapPathStyle _last;
	private LineRendererStyleBlend _blend;

	[SerializeField]
	private float _time = 1;

	void Start () {
		_blend = new LineRendererStyleBlend(_style);
		_last = _style;
	}
	
	/// <summary>
	/// A change is detected by reference against the last applied style, and the new blend is built
	/// from the current one.
	/// </summary>
	void Update () {
		if(_last != _style)
		{
			_blend = new LineRendererStyleBlend(_blend, _style, _time);
			_last = _style;
		}
		_blend.Update (Time.deltaTime);
		_blend.Apply (GetComponent<LineRenderer> ());
	}
}
