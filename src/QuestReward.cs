/*
 * Reward that unlocks another quest by queuing its definition in the main or side quest manager.
 */
using UnityEngine;

public class QuestReward : IReward
{
    private QuestDefinition _questDef;

    public QuestReward(QuestDefinition quest)
    {
        _questDef = quest;
    }

    string IReward.Description
    {
        get
        {
            return string.Format("Unlock {0} Quest", _questDef.name);
        }
    }

    void IReward.Give()
    {
        // The main list is checked first; a definition in neither list is not queued at all.
        if (QuestSystem.MainQuests.All.Contains(_questDef))
        {
            QuestSystem.MainQuests.AddToQueue(_questDef);
        }
        else if (QuestSystem.SideQuests.All.Contains(_questDef))
        {
            QuestSystem.SideQuests.AddToQueue(_questDef);
        }
    }

    public IQuest Quest
    {
        get
        {
            // Returns the quest that the wrapped definition provides.
            return _questDef.Get;
        }
    }

    public override string ToString()
    {
        return string.Format("QuestReward:" + _questDef.name);
    }
}
