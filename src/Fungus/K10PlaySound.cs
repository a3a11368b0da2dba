/*
 * Plays a one-off effect through an OverlapToleranceRandomClipFX asset and moves on at once
 * without waiting for the sound to end. The sound is anchored at _anchor, or at the command's own
 * transform when no anchor is set.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Plays a once-off sound effect. Multiple sound effects can be played at the same time.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Audio", 
                 "GALLAVEL Play Sound", 
                 "Plays a once-off sound effect. Multiple sound effects can be played at the same time.")]
    public class K10PlaySound : Command
    {
        [Tooltip("Sound effect clip to play")]
        public OverlapToleranceRandomClipFX sfx;
            
        /// <summary>
        /// Transform to anchor sound.
        /// </summary>
        [Tooltip("Transform to anchor sound")]
        public Transform _anchor;

        public override void OnEnter()
        {
            // When sfx is missing, the error is logged and Continue still runs, so the block
            // carries on silently.
            if (sfx != null)
                sfx.PlayUnrepeated(_anchor ?? base.transform, null, 0f);
            else
                Debug.LogError("Null sfx on K10PlaySound command");

            Continue();
        }
        
        public override string GetSummary()
        {
            if (sfx == null)
            {
                return "Error: No music clip selected";
            }
            
            // For an asset named "Door" this returns "{Door }".
            return "{" + sfx.name + " }";
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(242, 209, 176, 255);
        }
    }
}
