using UnityEngine;



public class CreditsLogic : MonoBehaviour {

	FungusCutscene _scene;
	// Use this for initialization
	void Start () {
		_scene = GetComponent<FungusCutscene>( );
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			_scene.End();
		}
	}
}
