/*
 * Serializable reference to a quest that stores either a definition name with a type, or a dynamic
 * index, and finds the live quest when asked. Named capsules look up their definition in the main
 * or side quest manager chosen by the stored type, while dynamic capsules ask DynamicQuest by
 * index. When a named lookup fails, a NullQuestProvider is returned, so callers still receive a
 * quest object.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestCapsule : IQuestProvider, IEquatable<QuestCapsule>
{
    /// <summary>
    /// Values are persisted as plain ints in _questType; renumbering them would change how existing
    /// saves are read.
    /// </summary>
    private enum EQuestType
    {
        MAIN = 0,
        SIDE = 1,
        DAILY = 2
    }

    [SerializeField]
    private int _dynamicID;

    [SerializeField]
    private int _questType;
    [SerializeField]
    private string _questDefinitionName;

    public QuestCapsule()
    {

    }

    public QuestCapsule(QuestDefinition quest)
    {
        // A definition found in neither list leaves _questType at its default 0, which reads as
        // MAIN.
        if (QuestSystem.MainQuests.All.Contains(quest))
        {
            _questType = (int)EQuestType.MAIN;
        }
        else if (QuestSystem.SideQuests.All.Contains(quest))
        {
            _questType = (int)EQuestType.SIDE;
        }

        _questDefinitionName = quest.name;
    }

    public QuestCapsule(int dynamicID)
    {
        _dynamicID = dynamicID;
    }

    bool IEquatable<QuestCapsule>.Equals(QuestCapsule other)
    {
        // Matching definition names decide equality, and List.Contains on the queue goes through
        // this via the default equality comparer.
        if (other._questDefinitionName == _questDefinitionName)
        {
            return true;
        }

        return other._questDefinitionName == null && _questDefinitionName == null && other._dynamicID == _dynamicID;
    }

    public bool IsValid
    {
        get
        {
            if (_questDefinitionName != null)
            {
                // A failed lookup logs an error, so checking the validity of a bad entry also
                // writes to the log.
                return !(GetDef() is NullQuestProvider);
            }

            // A dynamic capsule is valid only for 0 <= id < DynamicQuest.Count; with 3 dynamic
            // quests, ids 0 to 2 pass.
            return DynamicQuest.Count > _dynamicID && _dynamicID >= 0;
        }
    }

    private IQuestProvider GetDef()
    {
        IQuestProvider provider = null;
        // DAILY and any other stored value leave provider null and fall through to the
        // NullQuestProvider branch.
        if (_questType == (int)EQuestType.MAIN)
        {
            provider = QuestSystem.MainQuests.Get(_questDefinitionName);
        }
        else if (_questType == (int)EQuestType.SIDE)
        {
            provider = QuestSystem.SideQuests.Get(_questDefinitionName);
        }

        if (provider != null)
        {
            return provider;
        }

        Debug.LogError("Quest saved is invalid = " + Type + " " + Name);
        // GetDef only runs for named capsules, where Type is never empty, so the label is the
        // type, a space, then the name.
        return new NullQuestProvider((Type != string.Empty ? Type + " " : string.Empty) + Name);
    }

    public IQuest Get
    {
        get
        {
            if (_questDefinitionName != null)
            {
                IQuest val = GetDef().Get;
                return val;
            }

            return DynamicQuest.Get(_dynamicID);
        }
    }

    public string Name
    {
        // Dynamic capsules are named from their index, so id 3 reads as "DynamicQuest3".
        get { return _questDefinitionName != null ? _questDefinitionName : "DynamicQuest" + _dynamicID; }
    }

    public string Type
    {
        get
        {
            // Only named capsules get a label. Unknown stored numbers give "NULL_TYPE", and
            // dynamic capsules get an empty string.
            if (_questDefinitionName != null)
            {
                if (_questType == (int)EQuestType.MAIN)
                {
                    return "Main";
                }
                else if (_questType == (int)EQuestType.SIDE)
                {
                    return "Side";
                }
                else if (_questType == (int)EQuestType.DAILY)
                {
                    return "Daily";
                }

                return "NULL_TYPE";
            }

            return string.Empty;
        }
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// Fallback provider whose quest always reports completed and never started, with 0 of 1
    /// progress, ignores lifecycle calls and holds an empty reward collection. A queue that
    /// processes it finishes it without granting anything.
    /// </summary>
    public class NullQuestProvider : IQuestProvider
    {
        private NullQuest _quest;

        public NullQuestProvider(string name)
        {
            _quest = new NullQuest(name);
        }

        IQuest IQuestProvider.Get
        {
            get
            {
                return _quest;
            }
        }

        private class NullQuest : IQuest
        {
            private string _name;
            private RewardsCollection _rewards = new RewardsCollection();

            public NullQuest(string name)
            {
                _name = name;
            }

            string IQuest.CodeName
            {
                get
                {
                    return "<INVALID_QUEST " + _name ?? string.Empty;
                }
            }

            string IQuest.Description
            {
                get
                {
                    return "<INVALID_QUEST_DESCRIPTION " + _name ?? string.Empty;
                }
            }

            bool IQuest.IsCompleted
            {
                get
                {
                    return true;
                }
            }

            IRewardCollection IQuest.Rewards
            {
                get
                {
                    return _rewards;
                }
            }

            void IQuest.RegisterRun(IRun run)
            {
            }

            void IQuest.Start()
            {
            }

            void IQuest.Stop()
            {
            }

            void IQuest.UnregisterRun(IRun run)
            {
            }

            bool IQuest.Started
            {
                get
                {
                    return false;
                }
            }

            int IQuest.Progress
            {
                get
                {
                    return 0;
                }
            }

            int IQuest.Total
            {
                get
                {
                    return 1;
                }
            }
        }
    }
}
