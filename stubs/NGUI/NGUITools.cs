// Stand-in for NGUI's NGUITools: plays a UI sound through one shared AudioSource.
using UnityEngine;

public static class NGUITools
{
    private static AudioSource s_source;

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        if (s_source == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            s_source = go.AddComponent<AudioSource>();
        }
        s_source.PlayOneShot(clip, volume);
        return s_source;
    }
}
