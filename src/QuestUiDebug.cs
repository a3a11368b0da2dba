/*
 * Shows the current main and side quest names and values as debug text, with None for a missing
 * quest, and sends the text again only when it changes.
 */
using UnityEngine;

public class QuestUiDebug : AttachedComponent<tk2dTextMesh> {
	private string _last = string.Empty;

	private void Update() {
		QuestListManager mains = QuestSystem.MainQuests;
		QuestCapsule main = mains.Current;
		QuestListManager quests = QuestSystem.SideQuests;
		QuestCapsule quest = quests.Current;

		string text = "<Main: " +
						 (main != null ? main.Name + " = " + main.Get : "None") +
						 "\nSide: " +
						 (quest != null ? quest.Name +
						  " = " +
						  quest.Get :
						  "None");
		if(text != _last) {
			_last = text;
			Attached.SetLocalizedText(text);
		}
	}
}
