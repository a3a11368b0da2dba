/*
 * Stops game music through the static IntroLoopPlayManager.Stop and continues at once, with no
 * clip of its own to configure.
 */
using UnityEngine;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Stops all game music currently playing.
    /// </summary>
    [AddComponentMenu("")]
    [CommandInfo("GALLAVEL/Audio", 
                 "GALLAVEL Stop Music", 
                 "Stops the currently playing game music.")]
    public class K10StopMusic : Command
    {        
        public override void OnEnter()
        {
            // No clip is passed, so this command stops whatever the manager is playing instead of
            // a particular track.
            IntroLoopPlayManager.Stop();
            Continue();
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(242, 209, 176, 255);
        }
    }
}
