/*
 * Plays music through the shared IntroloopPlayer with a fixed fade, and remembers the last clip.
 * Playing the same clip again does nothing, and passing null fades the music out.
 */
using UnityEngine;

public class IntroLoopPlayManager
{
    private static IntroloopAudio _lastMusic;
    public static void Play( IntroloopAudio audio )
    {
        if( audio == _lastMusic )
            return;

        if( audio != null )
        {
            IntroloopPlayer.Instance.PlayFade( audio , Constants.MUSIC_FADE_SECONDS );
        }
        else
        {
            IntroloopPlayer.Instance.StopFade( Constants.MUSIC_FADE_SECONDS );
        }
        _lastMusic = audio;
    }

    public static void Stop()
    {
        Debug.Log("IntroLoopPlayManager Stop");
        IntroloopPlayer.Instance.StopFade( Constants.MUSIC_FADE_SECONDS );
        // Clearing the remembered clip means the next Play call restarts music even if it is the
        // same clip.
        _lastMusic = null;
    }
}
