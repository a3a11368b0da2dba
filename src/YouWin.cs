/*
 * A victory screen: on Start it begins a delayed scoreboard reveal and either starts the Victory
 * theme or plays a fallback clip, depending on whether RemoveMusicData ran first.
 */
using UnityEngine;
using System.Collections;

public class YouWin : MonoBehaviour {
    [SerializeField] private ScoreboardController _scoreboard;
    [SerializeField] private RandomClipFX _musicFallback;
    [SerializeField] private float _delay = 3;

    private bool _playContinuos = true;

    /// <summary>
    /// Must be called before Start to change the music choice, since Start reads _playContinuos
    /// once; it also sets the shared next theme to VictoryShort.
    /// </summary>
    public void RemoveMusicData() {
        _playContinuos = false;
        ScoreboardController.s_nextTheme = EMusicTheme.VictoryShort;
    }

    public float Delay {
        get {
            return _delay;
        }
    }

    // Use this for initialization
    void Start () 
    {
        StartCoroutine(WaitYouWin());

        if (_playContinuos) {
            ScoreboardController.s_nextTheme = EMusicTheme.None;
            GameScenarioManager.StartMusic(EMusicTheme.Victory);
        }
        else
        {
            _musicFallback.PlaySomeClip();
        }
    }

    IEnumerator WaitYouWin()
    {
        yield return new WaitForSeconds(_delay);
        // The scoreboard reference is optional; without it the wait still runs and nothing is
        // shown.
        if (_scoreboard != null) {
            _scoreboard.gameObject.SetActive(true);
        }
    }
}
