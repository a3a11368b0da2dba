/*
 * Every frame, including in the editor, it re-resolves the inherited animator and text mesh. It
 * then flips the tip's text anchor, text offset, arrow offset and inner-arrow mirroring according
 * to where the tip sits in world space. The vertical check runs before the horizontal one, and
 * each acts only while the anchor is still on the opposite side. After a switch, later frames
 * change nothing, and Commit is called only on a flip.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GenericTipController : TipController {
    [SerializeField] private GameObject m_arrow;
    [SerializeField] private GameObject m_innerArrow;

    private void Update() {
        CheckVariables();
        CheckPositions();
    }    

    public void CheckPositions() {
        // m_msg is filled by CheckVariables; with no text mesh among the children nothing is
        // repositioned.
        if (m_msg == null)
            return;

        // Above y = 0 the text hangs below the tip: upper anchor, text y -0.3, arrow y -0.225,
        // inner arrow mirrored with y scale -1. At exactly 0 or below, the other branch puts the
        // text above with the opposite values.
        if (transform.position.y > 0) {
            if (m_msg.anchor == TextAnchor.LowerLeft || m_msg.anchor == TextAnchor.LowerRight) {
                // Only the vertical half of the anchor changes here: LowerLeft becomes UpperLeft
                // and LowerRight becomes UpperRight, keeping the horizontal side that the block
                // below chooses.
                m_msg.anchor = m_msg.anchor == TextAnchor.LowerLeft ? TextAnchor.UpperLeft : TextAnchor.UpperRight;
                m_msg.Commit();
                Vector3 localPosition = m_msg.transform.localPosition;
                localPosition.y = -0.3f;
                m_msg.transform.localPosition = localPosition;

                if (m_arrow != null) {
                    localPosition = m_arrow.transform.localPosition;
                    localPosition.y = -0.225f;
                    m_arrow.transform.localPosition = localPosition;
                }

                if (m_innerArrow != null) {
                    Vector3 localScale = m_innerArrow.transform.localScale;
                    // The scale is set to exactly -1 or 1, discarding any other magnitude on that
                    // axis.
                    localScale.y = -1;
                    m_innerArrow.transform.localScale = localScale;
                }
            }
        } else {
            if (m_msg.anchor == TextAnchor.UpperLeft || m_msg.anchor == TextAnchor.UpperRight) {
                m_msg.anchor = m_msg.anchor == TextAnchor.UpperLeft ? TextAnchor.LowerLeft : TextAnchor.LowerRight;
                m_msg.Commit();
                Vector3 localPosition = m_msg.transform.localPosition;
                localPosition.y = 0.3f;
                m_msg.transform.localPosition = localPosition;

                if (m_arrow != null) {
                    localPosition = m_arrow.transform.localPosition;
                    localPosition.y = 0.225f;
                    m_arrow.transform.localPosition = localPosition;
                }

                if (m_innerArrow != null) {
                    Vector3 localScale = m_innerArrow.transform.localScale;
                    localScale.y = 1;
                    m_innerArrow.transform.localScale = localScale;
                }
            }
        }

        // Example: a tip at world (-0.5, 0.4) with anchor LowerLeft first becomes UpperLeft above,
        // then here becomes UpperRight with text x 1 and arrow x 0.55. That makes two Commits in
        // the same frame.
        if (transform.position.x < -0.2f) {
            if (m_msg.anchor == TextAnchor.LowerLeft || m_msg.anchor == TextAnchor.UpperLeft) {
                m_msg.anchor = m_msg.anchor == TextAnchor.LowerLeft ? TextAnchor.LowerRight : TextAnchor.UpperRight;
                m_msg.Commit();
                Vector3 localPosition = m_msg.transform.localPosition;
                localPosition.x = 1;
                m_msg.transform.localPosition = localPosition;

                if (m_arrow != null) {
                    localPosition = m_arrow.transform.localPosition;
                    localPosition.x = 0.55f;
                    m_arrow.transform.localPosition = localPosition;
                }

                if (m_innerArrow != null) {
                    Vector3 localScale = m_innerArrow.transform.localScale;
                    localScale.x = -1;
                    m_innerArrow.transform.localScale = localScale;
                }
            }
        } else {
            if (m_msg.anchor == TextAnchor.LowerRight || m_msg.anchor == TextAnchor.UpperRight) {
                m_msg.anchor = m_msg.anchor == TextAnchor.LowerRight ? TextAnchor.LowerLeft : TextAnchor.UpperLeft;
                m_msg.Commit();
                Vector3 localPosition = m_msg.transform.localPosition;
                localPosition.x = -1;
                m_msg.transform.localPosition = localPosition;

                if (m_arrow != null) {
                    localPosition = m_arrow.transform.localPosition;
                    localPosition.x = -0.55f;
                    m_arrow.transform.localPosition = localPosition;
                }

                if (m_innerArrow != null) {
                    Vector3 localScale = m_innerArrow.transform.localScale;
                    localScale.x = 1;
                    m_innerArrow.transform.localScale = localScale;
                }
            }
        }
    }
}
