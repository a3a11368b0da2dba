/*
 * Singleton component that queues quest popups and drives quest updates every frame. The Notify
 * methods append a deferred dialog action to a static queue, plus a matching label in an
 * inspector-visible list. Update drains the queue whenever updates are allowed, then calls
 * QuestSystem.Update and the achievement level check. Updates require a reverse semaphore, which
 * objects request and release through Request(Object) and Unrequest, and a world path view that is
 * not animating. The Open*Details methods and ShowCurrentQuestsDialog show their dialogs at once
 * instead of queueing them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class QuestUpdater : MonoBehaviour
{
    private static QuestUpdater _updater;
    /// <summary>
    /// Gates Update through CanUpdate.
    /// </summary>
    private ReverseSemaphore _canUpdate = new ReverseSemaphore();

    /// <summary>
    /// Static so notifications can queue before the component exists; each action builds its dialog
    /// content only when it runs.
    /// </summary>
    private static List<Action> _dialogs = new List<Action>();

    /// <summary>
    /// Kept in step with _dialogs: each Notify adds one label, and Update removes the first label
    /// together with the first action.
    /// </summary>
    [SerializeField]
    private List<string> _debugDialogs = new List<string>();

    public bool CanUpdate { get { return _canUpdate.Requested && !WorldPathView.IsAnimating; } }
    public IReverseSemaphore CanUpdateSemaphore { get { return _canUpdate; } }

    /// <summary>
    /// Caches the instance from Guaranteed&lt;QuestUpdater&gt; on first use; later calls return the
    /// cached one.
    /// </summary>
    public static QuestUpdater Request()
    {
        if(_updater == null)
        {
            _updater = Guaranteed<QuestUpdater>.Instance;
        }

        return _updater;
    }

	public static QuestUpdater Request(UnityEngine.Object obj)
	{
		if(_updater == null)
		{
			_updater = Guaranteed<QuestUpdater>.Instance;
		}
        _updater._canUpdate.RequestButDoNotIncrease(obj);
		return _updater;
	}


    /// <summary>
    /// Instantiates the prefab at path and hands the quest and its color key to the QuestInfoShower
    /// on it, so the prefab must carry that component.
    /// </summary>
    private static GameObject QuestDialog(string path, IQuest quest, string colorPrefix)
    {
        UnityEngine.Object dialogPrefab = Resources.Load(path);
        GameObject contentObject = (GameObject)GameObject.Instantiate(dialogPrefab);
        QuestInfoShower shower = contentObject.GetComponent<QuestInfoShower>();
        shower.SetQuest(quest, colorPrefix);
        return contentObject;
    }

    private static GameObject QuestDialog(IQuest quest, string colorPrefix)
    {
        return QuestDialog("Dialog/Content/Quest", quest, colorPrefix);
    }

    private static GameObject QuestDialogWithFlavor(IQuest quest, string colorPrefix)
    {
        return QuestDialog("Dialog/Content/QuestWithFlavor", quest, colorPrefix);
    }

    public static void NotifyNewDailyQuest(IQuest quest, string prefix, EPopupTitleColor color)
    {
        Debug.LogWarning("NotifyNewQuest " + quest.CodeName);
        // The prefix serves as the dialog title and, with "_COLOR" appended, as the color key;
        // "MAIN_QUEST" gives "MAIN_QUEST_COLOR", the same key the Open*Details methods pass.
        _dialogs.Add(() => DialogService.Message(QuestDialogWithFlavor(quest, prefix + "_COLOR"), prefix, color, "OKOPTION", null));
        // Request makes sure _updater is set before the debug label is added.
        Request();
        _updater._debugDialogs.Add("New " + prefix + " " + quest.CodeName);
    }

    public static void NotifyCompleteDailyQuest(IQuest quest, string prefix, EPopupTitleColor color)
    {
        Debug.LogWarning("NotifyCompleteQuest " + quest.CodeName);
        _dialogs.Add(() => DialogService.Message(QuestDialog(quest, prefix + "_COLOR"), "COMPLETED_QUEST_POPUP_TITLE", color, "OKOPTION", null));
        Request();
        _updater._debugDialogs.Add("Complete " + prefix + " " + quest.CodeName);
        // Achievements are notified immediately, not when the queued dialog is shown.
        DataGathering.Achievements.NotifyQuestComplete(quest, prefix);
    }

    public static void NotifyNewQuest(IQuest quest, string prefix, EPopupTitleColor color)
    {
        Debug.LogWarning("NotifyNewQuest " + quest.CodeName);
        _dialogs.Add(() => DialogService.Message(QuestDialogWithFlavor(quest, prefix + "_COLOR"), prefix, color, "OKOPTION", null));
        Request();
        _updater._debugDialogs.Add("New " + prefix + " " + quest.CodeName);
    }

	public static void NotifyCompleteQuest(IQuest quest, string prefix, EPopupTitleColor color)
    {
        Debug.LogWarning("NotifyCompleteQuest " + quest.CodeName);
        _dialogs.Add(() => DialogService.Message(QuestDialog(quest, prefix + "_COLOR"), "COMPLETED_QUEST_POPUP_TITLE", color, "OKOPTION", null));
        Request();
        _updater._debugDialogs.Add("Complete " + prefix + " " + quest.CodeName);
        DataGathering.Achievements.NotifyQuestComplete(quest, prefix);
	}

	public static void Unrequest(UnityEngine.Object obj)
	{
        if(_updater == null)
        {
            _updater = Guaranteed<QuestUpdater>.Instance;
        }
        _updater._canUpdate.RemoveRequest(obj);
	}

    public static void ShowCurrentQuestsDialog()
    {
        UnityEngine.Object dialogPrefab = Resources.Load("Dialog/Content/ActiveQuests");
        GameObject contentObject = (GameObject) GameObject.Instantiate(dialogPrefab);
        Animator anim = contentObject.GetComponentInChildren<Animator>(true);
        anim.SetBool("IsActive", true);
        DialogService.Message(contentObject, "ACTIVE_QUESTS_POPUP_TITLE", null, "ACTIVE_QUESTS_POPUP_BACK", null);
    }

    public static void OpenMainQuestDetails()
    {
        if(QuestSystem.MainQuests.Current != null)
        {
            DialogService.Message(QuestDialogWithFlavor(QuestSystem.MainQuests.Current.Get, "MAIN_QUEST_COLOR"), "MAIN_QUEST", EPopupTitleColor.Yellow, "OKOPTION", null);
        }
    }

    public static void OpenSideQuestDetails()
    {
        if(QuestSystem.SideQuests.Current != null)
        {
            DialogService.Message(QuestDialogWithFlavor(QuestSystem.SideQuests.Current.Get, "SIDE_QUEST_COLOR"), "SIDE_QUEST", EPopupTitleColor.StrongBlue, "OKOPTION", null);
        }
    }

    public static void OpenDailyQuestDetails()
    {
        if(QuestSystem.DailyQuests.Current != null)
        {
            DialogService.Message(QuestDialogWithFlavor(QuestSystem.DailyQuests.Current.Get, "DAILY_QUEST_COLOR"), "DAILY_QUEST", EPopupTitleColor.Red, "OKOPTION", null);
        }
    }

    /// <summary>
    /// A second instance destroys its own object; the first one survives scene loads and becomes
    /// the cached singleton.
    /// </summary>
    private void Awake()
    {
        if (_updater != null && _updater != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            _updater = this;
        }
    }

    void Update()
    {
        if (!CanUpdate)
            return;
        // The loop stops as soon as DialogService reports an open dialog, so a queued popup waits
        // until any open dialog has closed.
        while(_dialogs.Count > 0 && !DialogService.HasDialog)
        {
            Action act = _dialogs[0];
            _dialogs.RemoveAt(0);
            _debugDialogs.RemoveAt(0);
            act();
        }
        QuestSystem.Update();
        // With cheats on, holding left Control and pressing Q wipes all quest progress.
        if (CheatClass.IsOn)
        {
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Q))
            {
                QuestSystem.ClearProgress();
            }
        }
        DataGathering.Achievements.CheckVikingLevelsAcheivements();
    }
}
