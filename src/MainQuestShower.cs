/*
 * Quest panel bound to the current main quest provider, read on each enable.
 */
using UnityEngine;


public class MainQuestShower : QuestShower
{
    protected override IQuestProvider Quest { get { return QuestSystem.MainQuests.Current; } }
}
