/*
 * Base for on-screen tips: it finds its Animator and tk2dTextMesh among its children and drives
 * the animator's IsActive flag. A coroutine started in Awake checks once a second. It destroys the
 * object once the tip is deactivated and layer 0 is in the "Out" state; Kill instead destroys it
 * at once.
 */
using System.Collections;
using UnityEngine;

public class TipController : MonoBehaviour {
    private Animator m_animator;
    protected tk2dTextMesh m_msg;
    private CEventSlot       _onKill = new CEventSlot();
    private bool            _active = true;

    public IEventRegister   OnKill  { get { return _onKill; } }
    
    private void SetActive(bool active) {
        if (m_animator != null) {
            m_animator.SetBool("IsActive", active);
        }
        _active = active;
    }

    public void Revive() {
        SetActive(true);
    }

    public void Kill() {
        SetActive(false);
        Destroy(gameObject);
    }
    
    void Awake() {
        CheckVariables();
        StartCoroutine(TryDestroy());
    }

    protected void CheckVariables() {
        if (m_animator == null)
            m_animator = GetComponentInChildren<Animator>();

        if (m_msg == null)
            m_msg = GetComponentInChildren<tk2dTextMesh>();
    }

    private IEnumerator TryDestroy() {
        var state = m_animator.GetCurrentAnimatorStateInfo(0);

        // Both conditions matter: an active tip is kept even in "Out", and a deactivated one waits
        // until its animation reaches that state.
        while (_active || !state.IsName("Out")) {
            yield return new WaitForSeconds(1);
            state = m_animator.GetCurrentAnimatorStateInfo(0);
        }
        Destroy(gameObject);
    }

    public bool SetLocalizedText(string message) {
        if (m_msg == null) {
            m_msg = GetComponentInChildren<tk2dTextMesh>();

            if (m_msg == null) {
                return false;
            }
        }

        m_msg.SetLocalizedText(message);
        return true;
    }
}
