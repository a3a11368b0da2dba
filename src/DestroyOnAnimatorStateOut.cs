/*
 * Destroys its game object once its animator plays the "Out" state.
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
