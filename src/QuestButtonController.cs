/*
 * Each frame drives the Animator's IsActive flag from QuestSystem.HasActiveQuest.
 */
using UnityEngine;

public class QuestButtonController : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		Animator animator = GetComponent<Animator>();
		
		bool hasQuest = QuestSystem.HasActiveQuest;
		animator.SetBool("IsActive", hasQuest);
	}
}
