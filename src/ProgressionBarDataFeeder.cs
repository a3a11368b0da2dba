/*
 * Holds a text mesh, stage icons with an index offset, and a mission reference. On start it runs a
 * coroutine that waits one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressionBarDataFeeder : MonoBehaviour {

	[SerializeField] private tk2dTextMesh m_text;
	[SerializeField] private List<GameObject> m_stageIcons = null;
	[SerializeField] private int m_stageIconsDelta = 0;

	private IMission _mission;

	void Start() {
		StartCoroutine(StartBar());
	}

	private IEnumerator StartBar() {
		yield return null;
		
	}

	private void ChangeStage() {
		
	}
}
