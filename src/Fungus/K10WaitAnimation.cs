/*
 * Holds the block until one animator's current state on the chosen layer has the given name. It
 * checks once per frame in a coroutine, and the block continues as soon as the state matches or
 * the animator is gone.
 */
using UnityEngine;
using System.Collections;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Wait until the animator enters the given state.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Animation", 
                 "Wait Animator State", 
                 "Wait animator enter state.")]
    public class K10WaitAnimation : Command
    {
        /// <summary>
        /// Animator.
        /// </summary>
        [Tooltip("Animator to check state")]
        public Animator _animator;

        /// <summary>
        /// Sate name.
        /// </summary>
        [Tooltip("State Name")]
        public string _name;

        /// <summary>
        /// Animator Layer.
        /// </summary>
        [Tooltip("Animator Layer")]
        public int _layer;

        public override void OnEnter()
        {
            // OnEnter does not call Continue itself; the coroutine calls it, which keeps the block
            // waiting until the loop ends.
            StartCoroutine(WaitAnimation(_name, _animator));
        }

        private IEnumerator WaitAnimation(string name, Animator animator)
        {
            // Unity's overloaded null check also treats a destroyed animator as null, so
            // destroying the animator while waiting releases the block instead of stalling it.
            // Only the current state is checked, not a transition target.
            while (animator != null && !animator.GetCurrentAnimatorStateInfo(_layer).IsName(_name))
                yield return null;

            Continue();
        }

        public override string GetSummary()
        {
            return string.Format("[{0} on {1}]", _name, _animator != null? _animator.name : "Null");
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(242, 209, 176, 255);
        }
    }
}
