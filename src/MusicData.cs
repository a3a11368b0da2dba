/*
 * A music track asset: an intro clip played once and a clip looped after it. Two tracks are the
 * same music when they have the same clips, whatever the assets are called.
 */
using UnityEngine;

public class MusicData : ScriptableObject, IMusicData
{
    [SerializeField]
    private AudioClip _intro;

    [SerializeField]
    private AudioClip _loop;

    [SerializeField]
    private bool _cacheExecution = true;

    public AudioClip Intro => _intro;

    public AudioClip Loop => _loop;

    public bool CacheExecution => _cacheExecution;

    public string Name => name;

    public bool Equals(IMusicData other)
    {
        return other != null && other.Intro == _intro && other.Loop == _loop;
    }
}
