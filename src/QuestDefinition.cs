/*
 * Unity component that hands out its serialized Quest, pointing it at a save path built from the
 * object's name and loading progress on the first Get, then naming the quest after the object on
 * every Get.
 */
using UnityEngine;

public class QuestDefinition : MonoBehaviour, IQuestProvider
{
	[SerializeField] private Quest _quest;

	public static string K_QUEST_PERSISTENT_PATH = "Quests/Data/";

	private bool _started;

	public QuestDefinition()
	{ }

	public string PersistentDataPath
	{
		get { return QuestDefinition.K_QUEST_PERSISTENT_PATH + name + ".svd"; }
	}

	public IQuest Get
	{
		get
		{
			if (!_started)
			{
				_quest.SetDataPath(PersistentDataPath);
				_quest.LoadFromFileIfNeeded();
				_started = true;
			}
			_quest.CodeName = name;
			return _quest;
		}
	}
}
