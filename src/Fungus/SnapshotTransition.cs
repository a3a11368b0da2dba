/*
 * Starts a blend to an audio mixer snapshot over _transitionSeconds. It either continues at once,
 * or continues after the same delay when waitUntilFinished is set. The waiting is a timed Invoke
 * of DoWait, not a check of the mixer's state.
 */
using UnityEngine;
using UnityEngine.Audio;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Transition to the given snapshot.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Audio", 
                 "Snapshot Transition", 
                 "Make snapshot transition.")]
    public class SnapshotTransition : Command
    {
        /// <summary>
        /// Wait until command finishes.
        /// </summary>
        [Tooltip("Wait until the sound has finished playing before continuing execution.")]
        public bool waitUntilFinished;

        /// <summary>
        /// Snapshot to transition.
        /// </summary>
        [Tooltip("Snapshot to transit")]
        public AudioMixerSnapshot _snapshot;

        /// <summary>
        /// Transition time.
        /// </summary>
        [Tooltip("Transition time")]
        public float _transitionSeconds = 0.3f;
        
        public override void OnEnter()
        {
            // TransitionTo blends the mixer from its current values to the snapshot; with the
            // default of 0.3 the blend lasts 0.3 seconds.
            if (_snapshot != null)
                _snapshot.TransitionTo(_transitionSeconds);

            if (waitUntilFinished)
                Invoke("DoWait", _transitionSeconds);
            else
                Continue();
        }

        /// <summary>
        /// Because DoWait is virtual, a subclass can run extra steps before it continues.
        /// </summary>
        protected virtual void DoWait()
        {
            Continue();
        }

        public override string GetSummary()
        {
            if (_snapshot == null)
            {
                return "Error: No snapshot selected";
            }
            
            return _snapshot.name;
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(242, 209, 176, 255);
        }
    }
}
