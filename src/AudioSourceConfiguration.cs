/*
 * Settings shared by the sources an effect plays: the mixer group it goes to, its volume and the
 * range its pitch is picked from on each play. A configuration is valid when it can be heard: a
 * positive volume and a positive, ordered pitch range.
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

    public bool IsValid => _volume > 0f && _minPitch > 0f && _minPitch <= _maxPitch;

    /// <summary>
    /// Sets up a source for one play: group (or defaultGroup when none is set), volume, and a
    /// pitch picked between MinPitch and MaxPitch.
    /// </summary>
    public void Apply(AudioSource source, AudioMixerGroup defaultGroup)
    {
        source.outputAudioMixerGroup = _group != null ? _group : defaultGroup;
        source.volume = _volume;
        source.pitch = Random.Range(_minPitch, _maxPitch);
    }
}
