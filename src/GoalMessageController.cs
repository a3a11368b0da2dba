/*
 * Writes the level goals into a text mesh, each goal's explanation code interpreted and placed on
 * its own line, and toggles the Popping flag of an Animator in the children.
 */
using GALLAVEL.Localization;
using UnityEngine;

public class GoalMessageController : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _goals;

    public void SetGoals(IConditionsCollection goals)
    {
        // If no text mesh was assigned, the first one among the children is used; if there is
        // none, nothing is written.
        if (_goals == null)
        {
            _goals = GetComponentInChildren<tk2dTextMesh>();
        }
        if (_goals == null)
        {
            return;
        }

        // Already interpreted lines go in as literals.
        string text = "<";
        for (int i = 0; i < goals.Count; i++)
        {
            text += goals[i].ExplanationCode.Interpret() + (i + 1 < goals.Count ? "><\n><" : string.Empty);
        }
        _goals.SetLocalizedText(text);
    }

    public void SetPopping(bool popping)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetBool("Popping", popping);
        }
    }
}
