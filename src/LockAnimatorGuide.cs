/*
 * Drives the animator of a locked party slot.
 */
using UnityEngine;

public class LockAnimatorGuide : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    private Animator Animator
    {
        // The Animator is looked up lazily as the first one among the children; when none is
        // found, every call here does nothing.
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    private void Start()
    {
        if (Animator != null)
        {
            // The slot starts with IsActive set to true; Deactivate is the only call here that
            // sets it back to false.
            Animator.SetBool("IsActive", true);
        }
    }

    public void SetShowPrice(bool show)
    {
        if (Animator != null)
        {
            Animator.SetBool("ShowPrice", show);
        }
    }

    public void Deactivate()
    {
        if (Animator != null)
        {
            Animator.SetBool("IsActive", false);
        }
    }
}
