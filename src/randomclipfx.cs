/*
 * Picks clips from a list, either at random or by a wrapped index, and asks the AudioManager
 * singleton to play them with a shared configuration. Playback only happens when at least one clip
 * exists and the configuration reports itself valid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class RandomClipFX
{
  [SerializeField]
  private List<AudioClip> _clips = new List<AudioClip>();

  [SerializeField]
  protected AudioSourceConfiguration _config;

  /// <summary>
  /// Next index for IncrementalPlay.
  /// </summary>
  int _count = 0;


    private int RandomId {
        // The int overload of Random.Range excludes the max, giving 0 to Count-1.
        get { return UnityEngine.Random.Range(0, _clips.Count); }
    }

    private AudioClip RandomClip => _clips[RandomId];

    /// <summary>
    /// Wraps any seed, including negatives, into range. With 3 clips, seed -1 gives -1 % 3 = -1,
    /// then +3 = 2, and 2 % 3 = 2.
    /// </summary>
    private int GetId(int seed) => ((seed % _clips.Count) + _clips.Count) % _clips.Count;

    private AudioClip Clip(int seed) => _clips[GetId(seed)];

    public bool CanPlay => HasSounds && _config.IsValid;

    public bool HasSounds => _clips.Count > 0;

    public AudioSourceConfiguration Configuration => _config;

    public IEnumerable<AudioClip> Clips => _clips;

    public AudioSource PlaySomeClip(Vector3 pos, AudioMixerGroup defaultGroup = null, float delay = 0) {
        return PlayClip(RandomId, pos, defaultGroup, delay);
    }

    public AudioSource PlaySomeClip(Transform parent, AudioMixerGroup defaultGroup = null, float delay = 0) {
        return PlayClip(RandomId, parent, defaultGroup, delay);
    }

    public AudioSource PlaySomeClip() {
        return PlayClip(RandomId);
    }

    public AudioSource PlayClip(int seed) {
        return PlayClip(seed, Vector3.zero, null, 0);
    }

    public AudioSource PlayClip(int seed, Vector3 pos, AudioMixerGroup defaultGroup = null, float delay = 0) {
        // Must precede Clip(seed), because GetId divides by _clips.Count and CanPlay guarantees it
        // is non-zero.
        if(!CanPlay) return null;
        AudioClip clip = Clip(seed);
        // Null entries in the list make the call return null without playing.
        if(clip == null) return null;
        var source = Guaranteed<AudioManager>.Instance.PlayOnce(clip, pos, _config, defaultGroup, delay);
        source.clip = clip;
        return source;
    }
    public AudioSource PlayClip(int seed, Transform parent, AudioMixerGroup defaultGroup = null, float delay = 0) {
        if(!CanPlay) return null;
        AudioClip clip = Clip(seed);
        if(clip == null) return null;
        // A null parent plays at the world origin.
        var source = Guaranteed<AudioManager>.Instance.PlayOnce(clip, parent != null ? parent.position : Vector3.zero, parent, _config, defaultGroup, delay);
        source.clip = clip;
        return source;
    }

    public AudioSource IncrementalPlay() {
        AudioSource source = PlayClip(_count);
        if(source != null) {
            // Advances only after a successful play; with 3 clips the index runs 0, 1, 2, 0.
            _count = ++_count % _clips.Count;
        }
        return source;
    }
}
