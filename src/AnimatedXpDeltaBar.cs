/*
 * Shows a gained XP amount with a plus sign, finding its text mesh among its children when none is
 * set, and sets the Animator's IsActive flag when an Animator is present.
 */
using UnityEngine;

public class AnimatedXpDeltaBar : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _text;

    public void SetXp(int xp)
    {
        if (_text == null)
        {
            _text = GetComponentInChildren<tk2dTextMesh>();
        }
        if (_text != null)
        {
            _text.SetLocalizedText("XpValue&<+" + xp);
        }

        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("IsActive", true);
        }
    }
}
