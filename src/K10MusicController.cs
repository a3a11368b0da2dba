/*
 * Plays music tracks, their intro once and then their loop, on two sources of a single object kept
 * across scene loads. A track that caches its execution is remembered when played, and asking for
 * the same music again while it is remembered leaves it playing instead of restarting it.
 * ClearExecutionCache forgets it, so the next request starts the music over.
 */
using UnityEngine;

public class K10MusicController : MonoBehaviour
{
    private static IMusicData _executed;

    public static void ClearExecutionCache()
    {
        _executed = null;
    }
}
