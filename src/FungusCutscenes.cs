/*
 * Plays a Fungus flowchart as a cutscene in its own stage scene. Present or AdditivePresent stores
 * the cutscene in a static field, requests the world-map snapshot and loads the stage. A
 * FungusCutsceneInstantiator there clones the stored object on Start. After a one-second delay,
 * once its flowchart stops playing, the clone calls End, which loads the stored next scene.
 */
using UnityEngine;
using Fungus;

public static class Cutscenes
{
    public static bool SKIP = false;
}

public class FungusCutscene : MonoBehaviour
{
    static FungusCutscene _toShow = null;

    /// <summary>
    /// Shared by all cutscenes; AdditivePresent leaves it unchanged, so the cutscene returns to the
    /// scene the last Present named, or Menu if none did.
    /// </summary>
    static string _nextScene = "Menu";


    private Flowchart _flowchart;

    private bool _isActive;

    private float _delay = 1.0f;
    // Use this for initialization
    void Start()
    {
        PrepareInitialData();
    }

    void OnEnable()
    {
        _isActive = true;

    }

    void OnDisable()
    {
    }

    public void PrepareInitialData()
    {
        _flowchart = GetComponentInChildren<Flowchart>();
        if (_flowchart == null)
        {
            // Without a child flowchart, an empty one is added with a single block named
            // CutsceneStart.
            _flowchart = gameObject.AddComponent<Flowchart>();

            Block block = _flowchart.CreateBlock(Vector2.one * 200);
            block.blockName = "CutsceneStart";
        }
    }



    public void Present()
    {
        Present(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void AdditivePresent()
    {
        _toShow = this;

        SnapshotController.Request(SnapshotController.ESnapshot.WorldMap, this);
        LoadingScreenManager.LoadScene("FungusStage");
    }

    public void Present(string nextSceneName)
    {
        _toShow = this;

        _nextScene = nextSceneName;

        SnapshotController.Request(SnapshotController.ESnapshot.WorldMap, this);
        LoadingScreenManager.LoadScene("FungusStage");
    }

    public static void InstantiateNext()
    {
        if (_toShow != null)
        {
            GameObject.Instantiate(_toShow.gameObject);
        }
    }

    public void Update()
    {
        // Until the delay runs out, an idle flowchart does not end the cutscene.
        _delay -= Time.deltaTime;

        if (_delay < 0 && _isActive && !FungusUtils.IsPlaying(_flowchart))
        {
            if (_flowchart.selectedBlock == null)
            {
                Debug.LogWarning("Fungus cutscene end because: floawchart dont have any selected block(Try to execute some block)");
            }
            else if (!_flowchart.selectedBlock.IsExecuting())
            {
                Debug.LogWarning("Fungus cutscene end because: current block hasnt any more command");
            }
            End();
        }

    }

    public void End()
    {
        if (_nextScene != null)
        {
            Debug.Log(_nextScene);
            UnityEngine.SceneManagement.SceneManager.LoadScene(_nextScene);

            SnapshotController.RemoveRequest(SnapshotController.ESnapshot.WorldMap, this);
        }

        // Clearing _isActive stops Update from calling End again.
        _isActive = false;
    }
}

public class FungusCutsceneInstantiator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        FungusCutscene.InstantiateNext();
    }

    void OnEnable()
    {
        SnapshotController.Request(SnapshotController.ESnapshot.Cutscene, this);
    }

    void OnDisable()
    {
        SnapshotController.RemoveRequest(SnapshotController.ESnapshot.Cutscene, this);
    }
}
