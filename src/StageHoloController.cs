/*
 * Shows one stage marker: a number label, a sprite chosen from the stage's progress, and Animator
 * flags for the active and focused states.
 */
using UnityEngine;

public class StageHoloController : MonoBehaviour {
    [SerializeField]
    tk2dTextMesh m_text = null;
    [SerializeField]
    SpriteRenderer m_sprite = null;

    [SerializeField]
    Sprite m_new = null;
    [SerializeField]
    Sprite m_reached = null;
    [SerializeField]
    Sprite m_cleared = null;

    Animator m_animator;

    public void Awake() {
        // Needs an Animator on the same object. IsActive is set once here and nothing in this
        // class clears it.
        m_animator = GetComponent<Animator>();
        m_animator.SetBool("IsActive", true);
    }

    public void SetFocus(bool focus) {
        m_animator.SetBool("InFocus", focus);
    }

    /// <summary>
    /// i is zero-based, so stage 0 shows as 1. passed is checked before reached, so a stage that is
    /// both shows the cleared sprite.
    /// </summary>
    public void SetInfo(int i, bool reached, bool passed) {
        if (m_text != null) {
            m_text.SetLocalizedText("<" + (i + 1));
        }
        if (m_sprite != null) {
            if (passed) {
                m_sprite.sprite = m_cleared;
            }
            else if (reached) {
                m_sprite.sprite = m_reached;
            }
            else {
                m_sprite.sprite = m_new;
            }
        }
    }
}
