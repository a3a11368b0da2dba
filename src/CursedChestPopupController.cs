/*
 * Loops a popup animation for as long as the object lives. The chest shows alone for 6 seconds,
 * then the snail is activated and reset, the chest hides half a second later, and after 4.5 more
 * seconds the 11-second cycle restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class CursedChestPopupController : MonoBehaviour {

	[SerializeField]
	Animator _chest;

	[SerializeField]
	Animator _snail;

	// Use this for initialization
	void Start () {		
		StartCoroutine( Animate( ) );
	}


	IEnumerator Animate() {
        while (true) {
            _chest.gameObject.SetActive(true);
            _snail.gameObject.SetActive( false );
            // Both animators are re-triggered on every pass because their objects were deactivated
            // during the previous cycle.
            _chest.SetTrigger( "Reset" );
            yield return new WaitForSeconds(6.0f);
            _snail.gameObject.SetActive(true);
            _snail.SetTrigger("Reset");
            yield return new WaitForSeconds(0.5f);
            _chest.gameObject.SetActive(false);
            yield return new WaitForSeconds(4.5f);
        }
	}
}
