/*
 * A looping sound asset: a clip, the configuration it plays with and the fade used when it ends.
 * Instantiate creates a new playing object for it (an ILoopSFX) that follows an anchor and fades
 * out when finished. Acquire and Release drive one instance of its own: the loop plays from an
 * Acquire until the next Release, and repeating either call in between changes nothing, so a user
 * may call them on every frame.
 */
using UnityEngine;

public class AudioLoop : ScriptableObject
{
    [SerializeField]
    private AudioClip _clip;

    [SerializeField]
    private AudioSourceConfiguration _config = new AudioSourceConfiguration();

    /// <summary>
    /// Seconds the loop takes to fade out when finished without a duration of its own.
    /// </summary>
    [SerializeField]
    private float _fadeOut = 0.5f;

    private LoopInstance _instance;

    private bool _acquired;

    public AudioClip Clip => _clip;

    /// <summary>
    /// Creates a new, silent instance of the loop; Init or Replay starts it.
    /// </summary>
    public ILoopSFX Instantiate()
    {
        return Create();
    }

    /// <summary>
    /// Starts the loop on the anchor unless it already plays.
    /// </summary>
    public void Acquire(Transform anchor)
    {
        if (_instance == null)
        {
            _instance = Create();
            _acquired = false;
        }
        if (!_acquired)
        {
            _acquired = true;
            _instance.Init(_config, anchor);
        }
    }

    /// <summary>
    /// Fades the loop out if it plays.
    /// </summary>
    public void Release()
    {
        if (_acquired && _instance != null)
        {
            _instance.Finish();
        }
        _acquired = false;
    }

    private LoopInstance Create()
    {
        GameObject obj = new GameObject("Loop " + _clip.name);
        DontDestroyOnLoad(obj);
        LoopInstance instance = obj.AddComponent<LoopInstance>();
        instance.Setup(_clip, _config, _fadeOut);
        return instance;
    }

    /// <summary>
    /// The playing object: one AudioSource that follows its anchor and fades to silence on Finish.
    /// It stays alive after finishing so it can be played again.
    /// </summary>
    private class LoopInstance : MonoBehaviour, ILoopSFX
    {
        private AudioSource _source;

        private Transform _anchor;

        private float _defaultFadeOut;

        /// <summary>
        /// Length of the running fade; zero when no fade runs.
        /// </summary>
        private float _fadeDuration;

        private float _fadeTime;

        private float _fadeStartVolume;

        public void Setup(AudioClip clip, AudioSourceConfiguration config, float fadeOut)
        {
            _source = gameObject.AddComponent<AudioSource>();
            _source.clip = clip;
            _source.loop = true;
            config.Apply(_source, null);
            _defaultFadeOut = fadeOut;
        }

        public void Init(AudioSourceConfiguration config, Transform anchor)
        {
            config.Apply(_source, null);
            _source.loop = true;
            Restart(anchor);
        }

        public void Replay(Transform anchor, float volume, float pitch, bool loop)
        {
            _source.volume = volume;
            _source.pitch = pitch;
            _source.loop = loop;
            Restart(anchor);
        }

        public void SetPosition(Vector3 position)
        {
            _anchor = null;
            transform.position = position;
        }

        public void Finish(float fadeOut)
        {
            if (fadeOut <= 0f)
            {
                _fadeDuration = 0f;
                _source.Stop();
                return;
            }
            _fadeStartVolume = _source.volume;
            _fadeTime = 0f;
            _fadeDuration = fadeOut;
        }

        public void Finish()
        {
            Finish(_defaultFadeOut);
        }

        private void Restart(Transform anchor)
        {
            _anchor = anchor;
            if (_anchor != null)
            {
                transform.position = _anchor.position;
            }
            _fadeDuration = 0f;
            _source.Stop();
            _source.Play();
        }

        private void Update()
        {
            if (_anchor != null)
            {
                transform.position = _anchor.position;
            }
            if (_fadeDuration > 0f)
            {
                _fadeTime += Time.deltaTime;
                if (_fadeTime >= _fadeDuration)
                {
                    _fadeDuration = 0f;
                    _source.Stop();
                }
                else
                {
                    _source.volume = _fadeStartVolume * (1f - _fadeTime / _fadeDuration);
                }
            }
        }
    }
}
