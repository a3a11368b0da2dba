/*
 * A looping sound asset. Instantiate creates a new playing object for it; Acquire and Release drive
 * one instance of its own, and repeating either call changes nothing, so a user may call them every frame.
 */
using UnityEngine;

public class AudioLoop : ScriptableObject
{
    [SerializeField]
    private AudioClip _clip;

    [SerializeField]
    private AudioSourceConfiguration _config = new AudioSourceConfiguration();

    [SerializeField]
    private float _fadeOut = 0.5f;

    /// <summary>
    /// Created on the first Acquire and kept for all later Acquire and Release calls.
    /// </summary>
    private LoopInstance _instance;

    /// <summary>
    /// True from an Acquire until the next Release. While it is set, a repeated Acquire neither
    /// re-inits nor restarts the sound.
    /// </summary>
    private bool _acquired;

    public AudioClip Clip => _clip;

    /// <summary>
    /// Silent until Init or Replay.
    /// </summary>
    public ILoopSFX Instantiate()
    {
        return Create();
    }

    public void Acquire(Transform anchor)
    {
        if (_instance == null)
        {
            _instance = Create();
            _acquired = false;
        }
        // Re-init after a Release restarts the clip from the beginning and applies the
        // configuration again, which picks a new pitch.
        if (!_acquired)
        {
            _acquired = true;
            _instance.Init(_config, anchor);
        }
    }

    /// <summary>
    /// The loop fades out over _fadeOut and is not destroyed, so a later Acquire can reuse it.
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
        // Keeps the loop alive across scene loads.
        DontDestroyOnLoad(obj);
        LoopInstance instance = obj.AddComponent<LoopInstance>();
        instance.Setup(_clip, _config, _fadeOut);
        return instance;
    }

    /// <summary>
    /// Stays alive after finishing so it can be played again.
    /// </summary>
    private class LoopInstance : MonoBehaviour, ILoopSFX
    {
        private AudioSource _source;

        private Transform _anchor;

        private float _defaultFadeOut;

        private float _fadeDuration; // 0 when no fade runs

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
            // Applying the configuration again restores the volume that a finished fade left
            // lowered.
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

        /// <summary>
        /// Detaching from the anchor stops Update from moving the object back to the anchor.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            _anchor = null;
            transform.position = position;
        }

        /// <summary>
        /// The fade is linear. For example, fading out over 0.5 s from volume 0.8 gives 0.4 after
        /// 0.25 s and stops the source at 0.5 s; the volume is not restored afterwards.
        /// </summary>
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
            // Cancels any running fade, then stops and plays again so the clip starts from its
            // beginning.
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
