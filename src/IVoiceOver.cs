/*
 * Playable, killable voice clip with a Seconds value.
 */
using UnityEngine;

public interface IVoiceOver
{
    AudioClip Clip { get; }
    void Play();
    void Kill();
    float Seconds { get; }
}
