/*
 * Sets one bool parameter on animators under a parent GameObject, either on every matching
 * animator or only on the first one Unity finds. The GameObject itself is searched along with its
 * children. If _gameObject is unset, nothing is set, but the block still continues at once.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Sets a bool on the first or all child animator(s).
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Animation", 
                 "Set Bool Child Animator(s)", 
                 "Set Bool Child Animator(s).")]
    public class K10SetBoolChildAnimator : Command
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
        /// Bool name.
        /// </summary>
        [Tooltip("Bool Name")]
        public string _boolName;
        
        /// <summary>
        /// Bool value.
        /// </summary>
        [Tooltip("Bool value")]
        public bool _boolValue;

        /// <summary>
        /// Active childs.
        /// </summary>
        [Tooltip("Active Childs")]
        public bool _onlyActiveChild;

        public override void OnEnter()
        {
            if (_gameObject != null)
            {
                if (_allChilds)
                {
                    // Unity's includeInactive argument is the opposite of _onlyActiveChild.
                    var anims = _gameObject.GetComponentsInChildren<Animator>(!_onlyActiveChild);
                    // An empty search result sets nothing and raises no error.
                    foreach (var anim in anims)
                        anim.SetBool(_boolName, _boolValue);
                        
                }
                else
                {
                    // GetComponentInChildren checks the parent itself before its children, so an
                    // animator on _gameObject is the one chosen.
                    var anim = _gameObject.GetComponentInChildren<Animator>(!_onlyActiveChild);
                    if (anim != null)
                        anim.SetBool(_boolName, _boolValue);
                }
            }

            Continue();
        }

        public override string GetSummary()
        {
            // With bool "Open" set to true on "Door" for all children, this reads "[set Open True
            // on Door all child animators]".
            return string.Format("[set {0} {1} on {2} {3}]", _boolName, _boolValue,
                                 _gameObject != null? _gameObject.name : "Null",
                                 _allChilds? "all child animators" : "first child animator");
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(100, 180, 100, 255);
        }
    }
}
