/*
 * Shows a localized tip built from the "GenericTip" resource prefab, keyed by m_name in
 * Progression.Tips. Every show overload narrows to TryShow(parent, position), which passes the
 * learned flag to the inherited TryTip and then writes m_name as text on the spawned object.
 * NotifyLearn records the tip and closes it.
 */
using UnityEngine;

[System.Serializable]
public class GenericTip : TipManager {
    [SerializeField] private Transform m_position;
    [SerializeField] private string m_name = string.Empty;

    public GenericTip() {}

    public GenericTip(string name) {
        m_name = name;
    }

    public void SetTransform(Transform t) {
        m_position = t;
    }

    public void TryShow() {
        TryShow(m_position);
    }

    public void TryShow(Transform position) {
        TryShow(position, position.position);
    }

    public void TryShow(Transform parent, Vector3 position) {
       
        TryTip(parent, position, (GameObject)Resources.Load("GenericTip"), IsLearned);
        // The text is set only when the inherited tip object reference is non-null after TryTip
        // returns.
        if (m_tipGO) {
            GenericTipController tipController = m_tipGO.GetComponent<GenericTipController>();
            tipController.SetLocalizedText(m_name);
        }
    }

    public void NotifyLearn() {
        Progression.Tips.NotifyLearn(m_name);
        TryClose();
    }

    public void TryClose() {
        TryClose(m_tipGO);
    }

    public bool IsLearned {
        get { return Progression.Tips.Tip(m_name); }
    }
}
