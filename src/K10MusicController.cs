/*
 * Plays music tracks, their intro once and then their loop, on two sources of a single object kept
 * across scene loads. A track that caches its execution is remembered when played, and asking for
 * the same music again while it is remembered leaves it playing instead of restarting it.
 * ClearExecutionCache forgets it, so the next request starts the music over.
 */
using UnityEngine;

public class K10MusicController : MonoBehaviour
{
    private static K10MusicController _instance;

    private static IMusicData _executed;

    private AudioSource _introSource;

    private AudioSource _loopSource;

    public static void Play(IMusicData music)
    {
        if (music.CacheExecution && music.Equals(_executed))
        {
            return;
        }
        _executed = music.CacheExecution ? music : null;
        Instance.StartMusic(music);
    }

    public static void ClearExecutionCache()
    {
        _executed = null;
    }

    private static K10MusicController Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("K10MusicController");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<K10MusicController>();
                _instance._introSource = obj.AddComponent<AudioSource>();
                _instance._loopSource = obj.AddComponent<AudioSource>();
                _instance._loopSource.loop = true;
            }
            return _instance;
        }
    }

    private void StartMusic(IMusicData music)
    {
        _introSource.Stop();
        _loopSource.Stop();
        _introSource.clip = music.Intro;
        _loopSource.clip = music.Loop;

        float introLength = 0f;
        if (music.Intro != null)
        {
            _introSource.Play();
            introLength = music.Intro.length;
        }
        if (music.Loop != null)
        {
            _loopSource.PlayDelayed(introLength);
        }
    }
}
