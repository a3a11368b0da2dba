/*
 * Base panel that, on each enable, fills its summary and description text from the quest a
 * subclass supplies. It shows the panel and enables its button components only when that quest has
 * started.
 */
using System;
using UnityEngine;

public abstract class QuestShower : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _summary;

    [SerializeField]
    private GameObject _deatils;

    [SerializeField]
    private tk2dTextMesh _description;

    /// <summary>
    /// May return null, or a provider whose Get is null; either case hides the panel.
    /// </summary>
    protected abstract IQuestProvider Quest { get; }

    private void OnEnable()
    {
        var provider = Quest;
        var quest = provider != null ? provider.Get : null;

        // Unlike the daily panel, this check ignores quest validity.
        bool enable = quest != null && quest.Started;
        _deatils.SetActive(enable);
        _summary.gameObject.SetActive(enable);

        if (enable)
        {
            _summary.SetLocalizedText(quest.IsCompleted ? "CompletedQuest_SUMMARY" : "<" + quest.Progress + " / " + quest.Total);
            _description.SetLocalizedText(quest.Description);
        }
        else
        {
            _summary.SetLocalizedText("<");
            _description.SetLocalizedText("<");
        }

        TrySet<UIButtonScale>(enable);
        TrySet<UIButtonMessage>(enable);

    }

    private void TrySet<T>(bool enable) where T : MonoBehaviour
    {
        var scale = GetComponent<T>();
        if (scale != null)
            scale.enabled = enable;
    }
}
