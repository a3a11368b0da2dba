/*
 * Keeps the levels of an audio mixer's exposed parameters (its volumes) between runs. Save writes
 * each parameter's current value to PlayerPrefs under "AudioMixer.<parameter>"; when the component
 * starts, the saved values are set back on the mixer. Parameters never saved keep the mixer's own
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerPersistentConfiguration : MonoBehaviour
{
    private const string PREFS_PREFIX = "AudioMixer.";

    private static AudioMixerPersistentConfiguration _instance;

    [SerializeField]
    private AudioMixer _mixer;

    [SerializeField]
    private List<string> _parameters = new List<string> { "MusicVolume", "SFXVolume" };

    /// <summary>
    /// Saves the volumes of the mixer of the configuration in use; nothing happens without one.
    /// </summary>
    public static void Save()
    {
        if (_instance == null)
        {
            return;
        }
        foreach (string parameter in _instance._parameters)
        {
            float value;
            if (_instance._mixer.GetFloat(parameter, out value))
            {
                PlayerPrefs.SetFloat(PREFS_PREFIX + parameter, value);
            }
        }
        PlayerPrefs.Save();
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The mixer takes values from Start on, not in Awake.
    /// </summary>
    private void Start()
    {
        foreach (string parameter in _parameters)
        {
            if (PlayerPrefs.HasKey(PREFS_PREFIX + parameter))
            {
                _mixer.SetFloat(parameter, PlayerPrefs.GetFloat(PREFS_PREFIX + parameter));
            }
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
