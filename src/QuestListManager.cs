/*
 * Manages one list of quests: definitions loaded from Resources, a persisted queue whose head is
 * the active quest, and a persisted record of completed quests. The queue and the completed list
 * load lazily from files under the data path. Update drives the head through start, completion,
 * rewards and advancing to the next quest. Run registration is forwarded to whichever quest is
 * current. Save, Revert and ClearProgress write, reload or delete that state, and the Completed,
 * Commited and Reverted events let other code react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestListManager
{
    private string _resourcePath;
    private string _dataPath;
    private string _textCode;
    private EPopupTitleColor _color;
    private List<QuestDefinition> _quests;
    private Dictionary<string, QuestDefinition> _dict;


    public QuestListManager(string resourcesPath, string dataPath,
        string textCode, EPopupTitleColor color)
    {
        _resourcePath = resourcesPath;
        _dataPath = dataPath;
        _textCode = textCode;
        _color = color;
    }

    /// <summary>
    /// The run currently forwarded to the active quest; null while no run is registered.
    /// </summary>
    private IRun _currentRun;

    private CEventSlot<CompletedQuestCapsule> _completed = new CEventSlot<CompletedQuestCapsule>();
    private CEventSlot _commited = new CEventSlot();
    private CEventSlot _reverted = new CEventSlot();

    public IEventRegister<CompletedQuestCapsule> Completed
    {
        get { return _completed; }
    }

    public IEventRegister Reverted
    {
        get { return _reverted; }
    }

    public IEventRegister Commited
    {
        get { return _commited; }
    }

    private List<CompletedQuestCapsule> _completedQuests;

    private string CompletedQuestsPath
    {
        get
        {
            // File names are built by adding a suffix to _dataPath, so each manager needs its own
            // data path to keep its saves apart.
            return _dataPath + "_completedQuests.svd";
        }
    }

    public List<CompletedQuestCapsule> CompletedQuests
    {
        get
        {
            if (_completedQuests == null)
            {
                // Loaded on first access and cached until Revert or ClearProgress nulls the field.
                _completedQuests = PersistencyAdapter.Current.LoadOrNew<List<CompletedQuestCapsule>>(CompletedQuestsPath);
                Debug.Log("Readed completed quests: " + string.Join(", ", _completedQuests.ConvertAll(q => q.Quest.Name).ToArray()));
            }

            return _completedQuests;
        }
    }

    private List<QuestCapsule> _queue;

    private string QueuePath
    {
        get
        {
            return _dataPath + "_queue.svd";
        }
    }

    public List<QuestCapsule> Queue
    {
        get
        {
            if (_queue == null)
            {
                _queue = PersistencyAdapter.Current.LoadOrNew<List<QuestCapsule>>(QueuePath);

                // Loading the queue also activates its head: the first quest is started, bound to
                // any current run and announced, so the first read of Queue after a reload has
                // these side effects.
                if (_queue.Count > 0)
                {
                    QuestCapsule q = _queue[0];
                    q.Get.Start();

                    if (_currentRun != null)
                    {
                        q.Get.RegisterRun(_currentRun);
                    }

                    QuestUpdater.NotifyNewQuest(q.Get, _textCode, _color);
                }

                Debug.Log("Readed quest queue: " + string.Join(", ", _queue.ConvertAll(q => q.Name).ToArray()));
            }

            return _queue;
        }
    }

    public void Save()
    {
        // Commited fires before anything is written. Then the active quest saves its own state if
        // it is a Quest, and finally both lists are written.
        _commited.Trigger();
        Quest current = Current != null ? Current.Get as Quest : null;
        if (current != null)
        {
            current.Save();
        }
        PersistencyAdapter.Current.Save(QueuePath, Queue);
        PersistencyAdapter.Current.Save(CompletedQuestsPath, CompletedQuests);
    }

    public void ClearProgress()
    {
        // The files are deleted before Revert runs, so the reload inside it finds nothing and
        // starts from empty lists.
        PersistencyAdapter.Current.Delete(CompletedQuestsPath);
        PersistencyAdapter.Current.Delete(QueuePath);
        Revert();
    }

    public void Revert()
    {
        // The old head is stopped and detached from the run before the caches are dropped, so the
        // listeners it set up are removed before the queue is reloaded from disk.
        QuestCapsule q = Current;
        
        if (q != null)
        {
            q.Get.Stop();

            if (_currentRun != null)
            {
                q.Get.UnregisterRun(_currentRun);
            }
        }

        _completedQuests = null;
        _queue = null;

        // Reading Current here reloads the queue from disk and activates its head.
        q = Current;

        if (q != null)
        {
            q.Get.Start();

            if (_currentRun != null)
            {
                q.Get.RegisterRun(_currentRun);
            }
        }

        _reverted.Trigger();
    }

    public void RegisterRun(IRun run)
    {
        // Registering the same run again does nothing; a different run replaces the old one, which
        // is unregistered first.
        if (_currentRun == run)
        {
            return;
        }

        if (_currentRun != null && _currentRun != run)
        {
            UnregisterRun(_currentRun);
        }

        _currentRun = run;

        QuestCapsule q = Current;

        if (q != null)
        {
            q.Get.RegisterRun(run);
        }
    }

    public void UnregisterRun(IRun run)
    {
        QuestCapsule q = Current;

        if (q != null)
        {
            q.Get.UnregisterRun(run);
        }

        _currentRun = null;
    }

    public virtual void Update()
    {
        List<QuestCapsule> queue = Queue;

        // Only the head of the queue is active. Started tells whether it has already been started,
        // for example when loading the queue.
        if (queue.Count > 0 && !queue[0].Get.Started)
        {
            // Start First Available Quest
            QuestCapsule quest = queue[0];
            quest.Get.Start();

            if (_currentRun != null)
            {
                quest.Get.RegisterRun(_currentRun);
            }

            // Notify New Quest Unlocked if was Started but not Completed
            if (!quest.Get.IsCompleted)
            {
                QuestUpdater.NotifyNewQuest(quest.Get, _textCode, _color);
            }
        }

        // If Quest.queue have an already complete quest, give the rewards and start the next
        while (queue.Count > 0 && queue[0].Get.IsCompleted)
        {
            // Each pass retires the head in this order: record completion, dequeue, detach and
            // stop, pay rewards, fire Completed and notify, then start the next head and save.
            // With a queue of A done, B done and C, one call retires A and B, starts C and saves
            // twice.
            QuestCapsule quest = queue[0];
            CompletedQuestCapsule capsule = new CompletedQuestCapsule(quest);
            CompletedQuests.Add(capsule);

            // The quest is dequeued before rewards are paid; a QuestReward among them appends new
            // quests to the tail of this same queue.
            queue.RemoveAt(0);

            quest.Get.UnregisterRun(_currentRun);
            quest.Get.Stop();

            quest.Get.Rewards.GiveAll();

            _completed.Trigger(capsule);

            QuestUpdater.NotifyCompleteQuest(quest.Get, _textCode, _color);

            // Current also drops any invalid capsules that have reached the head.
            quest = Current;

            if (quest != null)
            {
                // Start First Available Quest
                quest.Get.Start();

                if (_currentRun != null)
                {
                    quest.Get.RegisterRun(_currentRun);
                }
                // Notify New Quest Unlocked if was Started but not Completed
                if (!quest.Get.IsCompleted)
                {
                    QuestUpdater.NotifyNewQuest(quest.Get, _textCode, _color);
                }
            }

            Save();
        }
    }

    public QuestCapsule Current
    {
        get
        {
            List<QuestCapsule> queue = Queue;

            // Invalid heads are removed from the queue for good and logged. The first valid
            // capsule is returned, or null when none is left.
            while (queue.Count > 0 && !queue[0].IsValid)
            {
                Debug.LogError("Quest in the queue invalid and was deleted " + queue[0]);
                queue.RemoveAt(0);
            }

            return queue.Count > 0 ? queue[0] : null;
        }
    }

    public void LoadResources()
    {
        // Only clears the caches; the next All or Get call reloads from Resources.
        _quests = null;
        _dict = null;
    }

    public void ForceLoadResources()
    {
        LoadResources();
        ReloadQuestsResources();
        ReloadDict();
    }

    private void ReloadQuestsResources()
    {
        _quests = new List<QuestDefinition>(Resources.LoadAll<QuestDefinition>(_resourcePath));
    }

    private void ReloadDict()
    {
        if (_quests == null)
        {
            ReloadQuestsResources();
        }

        _dict = new Dictionary<string, QuestDefinition>();

        for (int i = 0; i < _quests.Count; i++)
        {
            QuestDefinition quest = _quests[i];
            // If two assets share a name, the one loaded last wins.
            _dict[quest.name] = quest;
        }
    }

    public List<QuestDefinition> All
    {
        get
        {
            if (_quests == null)
            {
                ReloadQuestsResources();
            }

            return _quests;
        }
    }

    public QuestDefinition Get(string name)
    {
        if (_dict == null)
        {
            ReloadDict();
        }

        QuestDefinition quest;

        if (_dict.TryGetValue(name, out quest))
        {
            return quest;
        }

        return null;
    }

    public QuestDefinition Get(int id)
    {
        if (_quests == null)
        {
            ReloadQuestsResources();
        }
        // Indexes the loaded list directly; an id outside it throws ArgumentOutOfRangeException.
        return _quests[id];
    }

    public void AddToQueue(QuestDefinition quest)
    {
        AddToQueue(new QuestCapsule(quest));
    }

    public void AddToQueue(int dynamicID)
    {
        AddToQueue(new QuestCapsule(dynamicID));
    }

    private void AddToQueue(QuestCapsule quest)
    {
        if (!quest.IsValid)
        {
            Debug.LogError("Try Add quest is invalid(" + quest + ")");
            return;
        }

        var queue = Queue;


        // Rejects capsules already queued, compared through QuestCapsule's equality, or already
        // recorded as completed.
        if (queue.Contains(quest) || CompletedQuests.FirstOrDefault(c => c.Quest == quest) != null)
        {
            Debug.LogWarning("Quest " + quest + " was not added to queue because is already " + ((queue.Contains(quest) ? "on queue" : "completed")));
            return; // Already Added;
        }

        Debug.Log("Added quest " + quest);
        queue.Add(quest);
    }
}
