/*
 * Holds a serialized list of worlds; its Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMap : MonoBehaviour {
	
	[SerializeField]
	private List<WorldInstance> _worlds;

	void Start () {
	
	}

	void Update () {
	
	}
}
