// Stand-in for Introloop's IntroloopAudio: a named music asset (intro then loop) handed to IntroloopPlayer.
using UnityEngine;

public class IntroloopAudio : ScriptableObject
{
}
