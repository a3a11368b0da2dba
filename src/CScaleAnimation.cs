/*
 * Scales the object uniformly by evaluating a curve on accumulated time, starting from a random
 * offset.
 */
using UnityEngine;

public class CScaleAnimation : MonoBehaviour 
{
	public AnimationCurve m_anim = AnimationCurve.EaseInOut(0,1,1,0.85f);
	
	/// <summary>
	/// Both arguments are ints, so this picks 0 or 1, never a fraction.
	/// </summary>
	float m_accTime;

	void Awake ()
	{
		m_accTime = Random.Range(0, 2);
	}
	
	void Update () 
	{
		m_accTime += Time.deltaTime;
		
		float scale = m_anim.Evaluate(m_accTime);
		
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
