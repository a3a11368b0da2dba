/*
 * Serializable record pairing a quest capsule with the moment it was finished, as kept in a quest
 * manager's completed list.
 */
using System;
using UnityEngine;

[Serializable]
public class CompletedQuestCapsule
{
    [SerializeField]
    private QuestCapsule _quest;
    [SerializeField]
    private DateTime _completionDate;

    /// <summary>
    /// The parameterless constructor lets serializers create an empty instance and then fill its
    /// fields.
    /// </summary>
    public CompletedQuestCapsule()
    {
        
    }

    public CompletedQuestCapsule(QuestCapsule quest)
    {
        _quest = quest;
        // Stamped with local time via DateTime.Now.
        _completionDate = DateTime.Now;
    }

    public CompletedQuestCapsule(QuestCapsule quest, DateTime time)
    {
        _quest = quest;
        _completionDate = time;
    }

    public QuestCapsule Quest
    {
        get
        {
            return _quest;
        }
    }

    public DateTime CompletedDateTime
    {
        get
        {
            return _completionDate;
        }
    }
}
