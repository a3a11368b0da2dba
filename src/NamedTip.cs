/*
 * Shows a tip from the serialized m_tip prefab under a given parent, passing whether m_name is
 * already learned in Progression.Tips. NotifyLearn records the tip and closes it.
 */
using UnityEngine;

[System.Serializable]
public class NamedTip : TipManager {
    [SerializeField] private GameObject m_tip;
    [SerializeField] private string     m_name = string.Empty;

    public NamedTip() { }

    public NamedTip(string name) {
        m_name = name;
    }

    public void TryShow(Transform parent) {
        TryTip(parent, m_tip, Progression.Tips.Tip(m_name), true);
    }

    public void NotifyLearn() {
        Progression.Tips.NotifyLearn(m_name);
        TryClose();
    }

    public void TryClose() {
        TryClose(m_tipGO);
    }
}
