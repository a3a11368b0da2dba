/*
 * Each frame, once both the text mesh and a duration are set, it shows the duration's succinct
 * localized text.
 */
using UnityEngine;

public class DurationExibithor : MonoBehaviour
{
    [SerializeField]
    tk2dTextMesh m_text;

    IDuration m_duration;

    public void SetDuration(IDuration dur)
    {
        m_duration = dur;
    }

    void Update()
    {
        if (m_text != null && m_duration != null)
        {
            m_text.SetLocalizedText(m_duration.SuccinctTextCode);
        }
    }
}
