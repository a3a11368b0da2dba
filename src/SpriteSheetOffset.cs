/*
 * Animates a sprite sheet by scaling the main texture to one cell and moving its offset one cell
 * at a time, looping at framesPerSecond while the component is enabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
class SpriteSheetOffset : MonoBehaviour
{
	int index = 0;
	Coroutine tilingRoutine;
	
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	
	void OnEnable()
	{
		tilingRoutine = StartCoroutine(updateTiling());
		Vector2 size = new Vector2(1f/columns, 1f/rows);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
	
	IEnumerator updateTiling()
	{
		while (true)
		{
			// Incremented before use, so the first frame shown is cell 1 and cell 0 comes after
			// wrapping.
			index ++;
			if(index >= rows*columns)
			{
				index = 0;
			}
			//set the current frame to be the material's main texture offset
			Vector2 offset = new Vector2((float)index/columns - (index/columns), //x index
			                             (float)(index/columns)/rows); //y index
			
			
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
			
			//wait for a bit
			yield return new WaitForSeconds(1/framesPerSecond);
		}
	}
	
	void OnDisable()
	{
		if (tilingRoutine != null)
		{
			StopCoroutine(tilingRoutine);
			tilingRoutine = null;
		}
	}
}
