/*
 * Holds inspector settings that Apply copies onto an AudioSource: the mixer group, which falls
 * back to the caller's default, the volume and a random pitch. IsValid reports whether these
 * settings can produce an audible sound.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class AudioSourceConfiguration
{
    [SerializeField]
    private AudioMixerGroup _group;

    [SerializeField]
    [Range(0, 1)]
    private float _volume = 1f;

    [SerializeField]
    [Range(0, 3)]
    private float _minPitch = 1f;

    [SerializeField]
    [Range(0, 3)]
    private float _maxPitch = 1f;

    public float MinPitch => _minPitch;

    /// <summary>
    /// Needs a volume above zero and a positive pitch range whose minimum does not exceed its
    /// maximum. For example, 0.9 to 1.1 is valid, but 1.2 to 1.0 is not.
    /// </summary>
    public bool IsValid => _volume > 0f && _minPitch > 0f && _minPitch <= _maxPitch;

    /// <summary>
    /// The pitch is picked between the minimum and maximum pitch on each play.
    /// </summary>
    public void Apply(AudioSource source, AudioMixerGroup defaultGroup)
    {
        source.outputAudioMixerGroup = _group != null ? _group : defaultGroup;
        source.volume = _volume;
        source.pitch = Random.Range(_minPitch, _maxPitch);
    }
}
