/*
 * Fades out a loop that K10PlayAudioLoop started, finding it by clip in that command's static
 * registry. A clip that was never played through K10PlayAudioLoop is ignored, and the block
 * continues either way without waiting for the fade.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Stop looping audio.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Audio", 
                 "GALLAVEL Stop Audio Loop", 
                 "Stop looping audio.")]
    public class K10StopAudioLoop : Command
    {
        /// <summary>
        /// Stop Audio.
        /// </summary>
        [Tooltip("Audio Loop")]
        public AudioLoop _loop;

        /// <summary>
        /// Fade out time.
        /// </summary>
        [Tooltip("Is loop.")]
        public float _fade = 0.5f;
        
        public override void OnEnter()
        {
            if (_loop != null && _loop.Clip != null)
            {
                ILoopSFX loop;
                // The entry stays in the registry after Finish, so a later K10PlayAudioLoop for
                // the same clip replays this same instance.
                if (K10PlayAudioLoop._loops.TryGetValue(_loop.Clip, out loop))
                    loop.Finish(_fade);
            }

            Continue();
        }
        
        public override string GetSummary()
        {
            if (_loop == null)
            {
                return "Error: No music clip selected";
            }

            return _loop.ToString();
        }
        
        public override Color GetButtonColor()
        {
            return _loop == null? Color.red : new Color32(242, 209, 176, 255);
        }
    }
}
