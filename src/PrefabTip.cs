/*
 * Shows the serialized m_tip prefab at m_position for a tip code given on each call. It passes the
 * learned flag, whether a position is set, and a scale (Vector3.one by default) to the inherited
 * TryTip. NotifyLearn records the code and closes the tip.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PrefabTip : TipManager {
    [SerializeField] private Transform  m_position;
    [SerializeField] private GameObject m_tip;

    public bool IsLearned(string tipCode) {
        return Progression.Tips.Tip(tipCode);
    }

    public void SetTransform(Transform t) {
        m_position = t;
    }

    public void TryShow(string tipCode) {
        TryShow(tipCode, Vector3.one);
    }

    public void TryShow(string tipCode, Vector3 scale)
    {
        TryTip(m_position, m_tip, IsLearned(tipCode), m_position != null, scale);
    }

    public void NotifyLearn(string tipCode) {
        Progression.Tips.NotifyLearn(tipCode);
        TryClose();
    }

    public void TryClose() {
        TryClose(m_tipGO);
    }
}
