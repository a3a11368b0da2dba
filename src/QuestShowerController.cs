/*
 * Forwards main, side and daily quest requests to the matching QuestUpdater detail openers.
 */
using UnityEngine;

public class QuestShowerController : MonoBehaviour {

	void OpenMainQuest()
	{
		QuestUpdater.OpenMainQuestDetails();
	}

	void OpenSideQuest()
	{
		QuestUpdater.OpenSideQuestDetails();
	}

	void OpenDailyQuest()
	{
		QuestUpdater.OpenDailyQuestDetails();
	}
}
