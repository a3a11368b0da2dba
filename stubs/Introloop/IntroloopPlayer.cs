// Stand-in for Introloop's IntroloopPlayer: the music player singleton; it keeps which track plays and makes no sound.
using UnityEngine;

/// <summary>
/// PlayFade and StopFade ignore fadeLengthSeconds in this stub and change the current track at
/// once, while Introloop's player fades the volume over that many seconds.
/// </summary>
public class IntroloopPlayer : MonoBehaviour
{
    private static IntroloopPlayer s_instance;

    private IntroloopAudio m_currentAudio;

    public static IntroloopPlayer Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("IntroloopPlayer");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<IntroloopPlayer>();
            }
            return s_instance;
        }
    }

    public IntroloopAudio CurrentAudio
    {
        get { return m_currentAudio; }
    }

    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public void PlayFade(IntroloopAudio audio, float fadeLengthSeconds)
    {
        m_currentAudio = audio;
    }

    public void StopFade(float fadeLengthSeconds)
    {
        m_currentAudio = null;
    }
}
