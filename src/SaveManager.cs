/*
 * Batches save and stats requests into a coroutine that runs once per second on a persistent
 * singleton. The static Request methods only raise flags. Tick, started in Start, performs each
 * flagged task and clears its flag, so several requests within the same second produce one write.
 */
using System.Collections;
using Galaxy.Api;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    private bool _partySaveRequest = false;
    private bool _steamStoreStats = false;
    private bool _gogStoreStats = false;
    private bool _valhallaSaveRequest = false;

    private static SaveManager _instance;
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Guaranteed<SaveManager>.Instance;
            }

            return _instance;
        }
    }

    /// <summary>
    /// A duplicate created later destroys itself, leaving the existing instance and its running
    /// coroutine in place.
    /// </summary>
    void Start()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(Tick());
    }

    public static void RequestPartySave()
    {
        Instance._partySaveRequest = true;
    }

    public static void RequestSteamStoreStats()
    {
        Instance._steamStoreStats = true;
    }

    public static void RequestGogStoreStats()
    {
        Instance._gogStoreStats = true;
    }

    public static void RequestValhallaSave()
    {
        Instance._valhallaSaveRequest = true;
    }

    IEnumerator Tick()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Each flag is cleared only after its work has returned.
            if (_partySaveRequest)
            {
                PartyManager.ForceSaveToDisk();
                _partySaveRequest = false;
            }
            if (_valhallaSaveRequest)
            {
                ValhallaManager.SaveValhallaData();
                _valhallaSaveRequest = false;
            }
            // The GOG flag stays raised while APIs.GOG is false, so the store runs on the first
            // tick after it becomes true.
            if (_gogStoreStats && APIs.GOG)
            {
                IStats stats = GalaxyInstance.Stats();
                stats.StoreStatsAndAchievements();
                _gogStoreStats = false;
            }
        }
    }

}
