/*
 * Plays one-shot clips, each on a GameObject of its own, destroyed once the clip has played out.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioSource PlayOnce(AudioClip clip, Vector3 position, AudioSourceConfiguration config, AudioMixerGroup group, float delay)
    {
        // Same as the overload below, with no parent.
        return PlayOnce(clip, position, null, config, group, delay);
    }

    public AudioSource PlayOnce(AudioClip clip, Vector3 position, Transform parent, AudioSourceConfiguration config, AudioMixerGroup group, float delay)
    {
        AudioSource source = CreateSource(clip, position, parent);
        config.Apply(source, group);
        Play(source, delay);
        return source;
    }

    /// <summary>
    /// Uses no configuration: the sound plays at the origin at pitch 1 on the given group.
    /// </summary>
    public AudioSource PlayOnce(AudioClip clip, float volume, AudioMixerGroup group = null, float delay = 0f)
    {
        AudioSource source = CreateSource(clip, Vector3.zero, null);
        source.outputAudioMixerGroup = group;
        source.volume = volume;
        source.pitch = 1f;
        Play(source, delay);
        return source;
    }

    private AudioSource CreateSource(AudioClip clip, Vector3 position, Transform parent)
    {
        GameObject obj = new GameObject("OneShot " + clip.name);
        if (parent != null)
        {
            // The position is set after parenting, so it is a world position either way.
            obj.transform.SetParent(parent);
        }
        obj.transform.position = position;
        AudioSource source = obj.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = false;
        return source;
    }

    private void Play(AudioSource source, float delay)
    {
        if (delay > 0f)
        {
            source.PlayDelayed(delay);
        }
        else
        {
            source.Play();
        }
        // The object lives for the delay plus the clip's length at its pitch. For example, a 2 s
        // clip at pitch 0.5 with a 0.1 s delay is destroyed after 4.1 s. Abs keeps a negative
        // pitch from giving a negative time.
        Destroy(source.gameObject, delay + source.clip.length / Mathf.Abs(source.pitch));
    }
}
