/*
 * Test harness: number keys 1 to 9 and 0 fire the Idle, Attack, Casting, Headbang, HitTaken, Pop,
 * Shout, Skill, Skill2 and Walk triggers on the assigned Animator.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour
{
	public Animator animation;
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each key is checked separately, so several triggers can fire in the same frame.
		if(Input.GetKeyDown(KeyCode.Alpha1) == true)
		{
			animation.SetTrigger("Idle");
		}

		if(Input.GetKeyDown(KeyCode.Alpha2) == true)
		{
			animation.SetTrigger("Attack");
		}

		if(Input.GetKeyDown(KeyCode.Alpha3) == true)
		{
			animation.SetTrigger("Casting");
		}

		if(Input.GetKeyDown(KeyCode.Alpha4) == true)
		{
			animation.SetTrigger("Headbang");
		}

		if(Input.GetKeyDown(KeyCode.Alpha5) == true)
		{
			animation.SetTrigger("HitTaken");
		}

		if(Input.GetKeyDown(KeyCode.Alpha6) == true)
		{
			animation.SetTrigger("Pop");
		}

		if(Input.GetKeyDown(KeyCode.Alpha7) == true)
		{
			animation.SetTrigger("Shout");
		}

		if(Input.GetKeyDown(KeyCode.Alpha8) == true)
		{
			animation.SetTrigger("Skill");
		}

		if(Input.GetKeyDown(KeyCode.Alpha9) == true)
		{
			animation.SetTrigger("Skill2");
		}

		if(Input.GetKeyDown(KeyCode.Alpha0) == true)
		{
			animation.SetTrigger("Walk");
		}
	}
}
