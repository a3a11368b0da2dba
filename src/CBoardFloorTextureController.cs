/*
 * Picks one texture at random from the assigned list at start and applies it to this renderer's
 * material; an empty list leaves the material unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBoardFloorTextureController : MonoBehaviour {

	public List<Texture2D> m_textures = new List<Texture2D>();

	// Use this for initialization
	void Start () {
	    
		if (m_textures.Count > 0) {

			GetComponent<Renderer>().material.mainTexture = m_textures[Random.Range(0,m_textures.Count)];

		}

	}
}
