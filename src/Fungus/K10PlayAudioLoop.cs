/*
 * Starts a looping sound on demand and keeps one ILoopSFX instance per AudioClip in a static
 * registry. The registry lives for the whole run, not per command or scene, and K10StopAudioLoop
 * reads it to find and fade out the loop this command started. Running the command again for the
 * same clip replays the registered instance instead of creating a second one.
 */
using UnityEngine;
using System.Collections.Generic;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Plays a looping sound effect. Multiple looping sound effects can be played at the same time.
    /// </summary>
    [CommandInfo("GALLAVEL/Audio", 
                 "GALLAVEL Play Audio Loop", 
                 "Play looping audio.")]
    [AddComponentMenu("")]
    public class K10PlayAudioLoop : CommandWrapSFX
    {
        /// <summary>
        /// Loop Audio.
        /// </summary>
        [Tooltip("Anchor")]
        public AudioLoop _loop;

        /// <summary>
        /// Is loop.
        /// </summary>
        [Tooltip("Is loop.")]
        public bool isLoop = true;

        /// <summary>
        /// Tracks all sound currently being played
        /// To be able to change volume, pitch or stop it.
        /// </summary>
        public static Dictionary<AudioClip, ILoopSFX> _loops = new Dictionary<AudioClip, ILoopSFX>();

        public override void OnEnter()
        {
            if (_loop != null && _loop.Clip != null)
            {
                ILoopSFX loop;
                // The first play of a clip creates its instance through _loop.Instantiate and
                // stores it under that clip. Every later play, from this or any other
                // K10PlayAudioLoop using the same clip, gets that same instance back.
                if (!_loops.TryGetValue(_loop.Clip, out loop))
                    _loops.Add(_loop.Clip, loop = _loop.Instantiate());

                // Replay gets the inherited anchor, volume and pitch, falling back to this
                // command's own transform when _transform is null. isLoop is passed along, so the
                // same path can also play the clip without looping.
                loop.Replay(_transform ?? base.transform, _volume, _pitch, isLoop);
            }
            else
                Debug.LogWarning("Audio not defined in K10PlayAudioLoop");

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
            // A red button marks a command with no AudioLoop assigned.
            return _loop == null? Color.red : (Color)new Color32(242, 209, 176, 255);
        }
    }
}
