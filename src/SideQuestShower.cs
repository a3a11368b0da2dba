/*
 * Quest panel bound to the current side quest provider, read on each enable.
 */
using UnityEngine;

public class SideQuestShower : QuestShower
{
    protected override IQuestProvider Quest { get { return QuestSystem.SideQuests.Current; } }
}
