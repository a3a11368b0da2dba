/*
 * Every half second, sets the Animator's IsActive flag to whether the party's gold equals its
 * maximum, and keeps looping while an Animator is present.
 */
using System.Collections;
using UnityEngine;

public class GoldLimitAnimatorController : MonoBehaviour {
	void Start() {
		StartCoroutine(UpdateBool());
	}

	private IEnumerator UpdateBool() {
		Animator animator = GetComponent<Animator>();
		IEconomy economy = PartyManager.Party.Economy;

		while(animator != null) {
			animator.SetBool("IsActive", economy.MaxGold == economy.Gold);
			yield return new WaitForSeconds(0.5f);
		}
	}
}
