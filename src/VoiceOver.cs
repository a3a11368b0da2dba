/*
 * The recorded voice of a dialogue line, found by the line's text code.
 */
using UnityEngine;

public class VoiceOver : IVoiceOver
{
    public const string VOICE_OVER_RESOURCES_DIRECTORY = "Audio/VoiceOver/";

    private readonly AudioClip _clip;

    private AudioSource _source;

    private VoiceOver(AudioClip clip)
    {
        _clip = clip;
    }

    public static IVoiceOver GetDialog(string textCode)
    {
        // The path is the fixed directory plus the text code; when no clip is found, GetDialog
        // gives null.
        AudioClip clip = Resources.Load<AudioClip>(VOICE_OVER_RESOURCES_DIRECTORY + textCode);
        return clip != null ? new VoiceOver(clip) : null;
    }

    public AudioClip Clip => _clip;

    public float Seconds => _clip.length;

    public void Play()
    {
        // Kill runs first, so playing again ends this instance's earlier playback instead of
        // overlapping it.
        Kill();
        _source = Guaranteed<AudioManager>.Instance.PlayOnce(_clip, 1f);
    }

    public void Kill()
    {
        if (_source != null)
        {
            // This destroys the whole GameObject of the source PlayOnce returned, not just the
            // source.
            Object.Destroy(_source.gameObject);
            _source = null;
        }
    }
}
