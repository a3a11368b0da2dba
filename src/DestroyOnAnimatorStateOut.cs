/*
 * Destroys its game object once the given animator's base layer plays the "Out" state, so an
 * object told to leave (IsActive false) goes away when its exit animation is reached. Without an
 * animator it goes at once.
 */
using UnityEngine;

public class DestroyOnAnimatorStateOut : MonoBehaviour
{
    private const string K_OUT_STATE = "Out";

    private Animator _animator;

    public void SetAnimator(Animator animator)
    {
        _animator = animator;
    }

    private void Update()
    {
        if (_animator == null || _animator.GetCurrentAnimatorStateInfo(0).IsName(K_OUT_STATE))
        {
            Destroy(gameObject);
        }
    }
}
