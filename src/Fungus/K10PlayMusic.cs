/*
 * Flowchart command that passes its IntroloopAudio asset to the static IntroLoopPlayManager.Play
 * and then continues the block at once, so the flowchart never waits for the music.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Plays looping game music. If any game music is already playing, it is stopped first. Only one game music clip can play at any time. Game music will continue playing if a new scene is loaded.
    /// </summary>
    [CommandInfo("GALLAVEL/Audio", 
                 "GALLAVEL Play Music", 
                 "Plays looping game music. If any game music is already playing, it is stopped. Game music will continue playing across scene loads.")]
    [AddComponentMenu("")]
    public class K10PlayMusic : Command
    {
        [Tooltip("Music sound clip to play")]
        public IntroloopAudio music;
        
        public override void OnEnter()
        {
            IntroLoopPlayManager.Play(music);
            Continue();
        }
        
        public override string GetSummary()
        {
            // The flowchart editor shows this summary, so a command with no asset assigned is
            // flagged there instead of showing an empty label.
            if (music == null)
            {
                return "Error: No music clip selected";
            }
            
            return music.name;
        }
        
        public override Color GetButtonColor()
        {
            // This warm tan is the button colour shared by most commands in these files.
            return new Color32(242, 209, 176, 255);
        }
    }
}
