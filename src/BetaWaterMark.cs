/*
 * Keeps one watermark across scene loads; any later copy destroys its own GameObject on Awake.
 */
using UnityEngine;

public class BetaWaterMark : MonoBehaviour
{
	private static BetaWaterMark _mark;

	void Awake() 
	{
		if (_mark != null && _mark != this) {
			Destroy (gameObject);
		} else {
			_mark = this;
			DontDestroyOnLoad (gameObject);
		}
	}
}
