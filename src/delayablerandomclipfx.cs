/*
 * Extends a random clip effect with a per-effect delay of up to two seconds, added on top of any
 * delay the caller passes.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class DelayableRandomClipFX : RandomClipFX
{
    [SerializeField]
    [Range(0, 2)]
    private float _delay;

    public AudioSource PlayDelayed(Vector3 pos, AudioMixerGroup defaultGroup, float delay = 0) {
        // The caller's delay and _delay add up; for example, 0.3 + 0.5 starts the clip after 0.8.
        return PlaySomeClip(pos, defaultGroup, delay + _delay);
    }

    public AudioSource PlayDelayed(Transform parent, AudioMixerGroup defaultGroup, float delay = 0) {
        return PlaySomeClip(parent, defaultGroup, delay + _delay);
    }
}
