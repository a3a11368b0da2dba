/*
 * Drives this object's Animator "IsActive" bool every frame from its own active flag, and forces
 * it false while a dialog is active. Kill clears the flag and returns the configured exit time.
 */
using UnityEngine;

public class ActionAnimatorController : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private float m_killTime = 1f;

    private bool m_isActive = true;

    public Animator Animator { get { return m_animator; } }

    private void Update()
    {
        m_animator.SetBool("IsActive", m_isActive && !DialogSystem.IsActive);
    }

    public void Apear()
    {
        m_isActive = true;
    }

    public float Kill()
    {
        m_isActive = false;
        return m_killTime;
    }
}
