/*
 * Fires one named trigger on every active animator under a parent GameObject, the parent's own
 * animator included. The block continues straight after, whether or not any animator was found.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Sets a trigger on all child animators.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Animation", 
                 "Trigger All Child Animator", 
                 "Trigger All Child Animator.")]
    public class K10TriggerAllChildAnimator : Command
    {
        /// <summary>
        /// GameObject.
        /// </summary>
        [Tooltip("GameObject parent of Animators")]
        public GameObject _gameObject;

        /// <summary>
        /// Animation Trigger Name.
        /// </summary>
        [Tooltip("Trigger Name")]
        public string _triggerName;
        public override void OnEnter()
        {
            if (_gameObject != null)
            {
                // With no argument, GetComponentsInChildren skips animators on inactive objects,
                // so hidden children do not receive the trigger.
                var anims = _gameObject.GetComponentsInChildren<Animator>();
                foreach (var anim in anims)
                    anim.SetTrigger(_triggerName);
            }
            Continue();
        }

        public override string GetSummary()
        {
            // Trigger "Open" on "Door" reads "[Open on Door]"; an unset object shows "Null".
            return string.Format("[{0} on {1}]", _triggerName, _gameObject != null? _gameObject.name : "Null");
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(242, 209, 176, 255);
        }
    }
}
