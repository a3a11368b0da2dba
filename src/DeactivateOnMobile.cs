/*
 * Both the constructor and Awake are empty, so this component performs no work.
 */
using UnityEngine;
using GALLAVEL;

public class DeactivateOnMobile : MonoBehaviour
{
	public DeactivateOnMobile()
	{
	}

	private void Awake()
	{
	}
}
