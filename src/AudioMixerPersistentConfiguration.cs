/*
 * Keeps the mixer's exposed volumes between runs, in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerPersistentConfiguration : MonoBehaviour
{
    private const string PREFS_PREFIX = "AudioMixer.";

    /// <summary>
    /// The most recent instance to wake. Save does nothing while there is none.
    /// </summary>
    private static AudioMixerPersistentConfiguration _instance;

    [SerializeField]
    private AudioMixer _mixer;

    [SerializeField]
    private List<string> _parameters = new List<string> { "MusicVolume", "SFXVolume" };

    /// <summary>
    /// Stores only the parameters the mixer reports a value for, then writes PlayerPrefs to disk.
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

    // The mixer takes values from Start on, not in Awake.
    private void Start()
    {
        foreach (string parameter in _parameters)
        {
            // A parameter with no stored key keeps the mixer's own value.
            if (PlayerPrefs.HasKey(PREFS_PREFIX + parameter))
            {
                _mixer.SetFloat(parameter, PlayerPrefs.GetFloat(PREFS_PREFIX + parameter));
            }
        }
    }

    private void OnDestroy()
    {
        // Only clears the static when it still points here, so a newer instance stays registered.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
