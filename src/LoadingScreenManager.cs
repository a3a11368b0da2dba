/*
 * Loading screen that shows up to five vikings while a scene loads asynchronously. LoadScene
 * records the target name and loads that scene synchronously. Start fills the viking panels, then
 * runs WaitLoad for the recorded name, which defaults to "Menu". WaitLoad holds the new scene back
 * until the ship animation has closed and a delay has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    [SerializeField]
    private Animator _ship;

    [SerializeField]
    private float _closeDelay;

    [SerializeField]
    private GameObject[] _vikingInfos = new GameObject[5];

    private VikingScoreboardShower[] _vikings = new VikingScoreboardShower[5];

    static string s_sceneToLoad = "Menu";
    public static void LoadScene(string name)
    {
        s_sceneToLoad = name;
        SceneManager.LoadScene(name);
    }

    void Start()
    {
        _ship.SetBool("IsActive", true);
        var scoreList = CBoard.s_scoreboardVikings;
        // Scoreboard vikings take priority, limited by the panel count; otherwise party data fills
        // up to five panels.
        if (scoreList.Count > 0)
        {
            for( int i = 0; i < scoreList.Count && i < _vikingInfos.Length; i++ )
            {
                if( _vikingInfos[ i ] != null )
                {
                    _vikings[ i ] = _vikingInfos[ i ].GetComponentInChildren<VikingScoreboardShower>();
                    _vikings[ i ].SetViking( this, scoreList[ i ] );
                }
            }
        }
        else
        {
            for( int i = 0; i < _vikingInfos.Length && i < 5; i++ )
            {
                if (_vikingInfos[i] != null)
                {
                    IVikingData data = PartyManager.Party.GetVikingData(i);
                    _vikings[i] = _vikingInfos[i].GetComponentInChildren<VikingScoreboardShower>();
                    _vikings[i].SetViking(this, data);
                }
            }
        }

        StartCoroutine( WaitLoad( s_sceneToLoad ) );
    }

    System.Collections.IEnumerator DebugLoad(AsyncOperation op)
    {
        float p = 0;
        // Logs progress only when it changes, until the operation is done.
        while (!op.isDone)
        {
            if (!Mathf.Approximately(p, op.progress))
            {
                p = op.progress;
                Debug.Log(p);
            }
            yield return null;
        }

        Debug.Log("Finish load scene " + s_sceneToLoad);
    }

    System.Collections.IEnumerator WaitLoad( string sceneName )
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        // With activation held back, Unity stops reporting progress at 0.9, so the loop waits for
        // progress to pass 0.88 rather than for completion.
        op.allowSceneActivation = false;

        StartCoroutine(DebugLoad(op));

        while( !op.isDone && op.progress < 0.88f )
        {
            yield return null;
        }

        // Closes the ship animation and waits _closeDelay before letting the scene activate.
        _ship.SetBool( "IsActive" , false );
        yield return new WaitForSeconds( _closeDelay );

        op.allowSceneActivation = true;
        // Once loading completes, the loaded scene is made the active scene.
        op.completed += _ => SceneManager.SetActiveScene( SceneManager.GetSceneByName( sceneName ) );

        IntroLoopPlayManager.Stop();

        yield break;
    }
}
