/*
 * Holds the block until the first animator, or every animator, under a parent GameObject is in the
 * named state on the given layer. The animator list is looked up again on every frame, so children
 * added or removed while waiting are taken into account. The block also continues once _gameObject
 * is unset or destroyed.
 */
using UnityEngine;
using System.Collections;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Wait the first or all child animator(s) is.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Animation", 
                 "Wait Child Animator(s)", 
                 "Wait Child Animator(s).")]
    public class K10WaitChildAnimators : Command
    {
        /// <summary>
        /// GameObject.
        /// </summary>
        [Tooltip("GameObject parent of Animators")]
        public GameObject _gameObject;

        /// <summary>
        /// All animators?
        /// </summary>
        [Tooltip("All child Animators?")]
        public bool _allChilds = false;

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

        /// <summary>
        /// Active childs.
        /// </summary>
        [Tooltip("Active Childs")]
        public bool _onlyActiveChild;

        public override void OnEnter()
        {
            // Continue is left to the coroutine, so the block stays on this command while the wait
            // lasts.
            StartCoroutine(WaitAnimation());
        }

        private IEnumerator WaitAnimation()
        {
            while (_gameObject != null)
            {
                // quit starts true and each animator ANDs its result into it. If animators A and B
                // are checked and only A is in the state, true & true & false gives false, so the
                // wait goes on another frame.
                bool quit = true;
                if (_allChilds)
                {
                    // As in the other child commands, Unity's includeInactive flag is the opposite of
                    // _onlyActiveChild. If no animator is found, quit stays true and the wait
                    // ends on the first frame.
                    foreach (var anim in _gameObject.GetComponentsInChildren<Animator>(!_onlyActiveChild))
                        quit &= anim.GetCurrentAnimatorStateInfo(_layer).IsName(_name);
                }
                else
                {
                    var anim = _gameObject.GetComponentInChildren<Animator>(!_onlyActiveChild);
                    if (anim != null)
                        quit &= anim.GetCurrentAnimatorStateInfo(_layer).IsName(_name);
                }

                // The check runs before the first yield, so a state that already matches lets the
                // block continue in the same frame.
                if (quit)
                    break;
                
                yield return null;
            }

            // Reached both after a match and when _gameObject becomes null, so the block always
            // moves on once the wait ends.
            Continue();
        }

        public override string GetSummary()
        {
            return string.Format("[wait {0}({1}) on {2} {3}]", _name, _layer,
                                _gameObject != null? _gameObject.name : "Null",
                                _allChilds? "all child animators" : "first child animator");
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(100, 180, 100, 255);
        }
    }
}
