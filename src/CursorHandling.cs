/*
 * Keeps a software-drawn cursor alive across scene loads. It switches to the clicked texture when
 * the left mouse button goes down and back to the normal texture on release, using the same
 * hotspot for both.
 */
using UnityEngine;

public class CursorHandling : MonoBehaviour {
	[SerializeField]
	Texture2D _normal;

	[SerializeField]
	Texture2D _clicked;

	[SerializeField]
	Vector2 _hotspot;


	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad( gameObject );
		Cursor.SetCursor( _normal, _hotspot, CursorMode.ForceSoftware );
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown( 0 )) {			
			Cursor.SetCursor( _clicked, _hotspot, CursorMode.ForceSoftware );
		}
		if (Input.GetMouseButtonUp(0)) {			
			Cursor.SetCursor( _normal, _hotspot, CursorMode.ForceSoftware );
		}
	}
}
