/*
 * Counts play time in seconds while running and folds it into a saved total measured in hours.
 * Tick adds one per second to a static counter. Sync adds that counter, turned into hours, to the
 * saved value and then resets it; it also runs when the object is disabled. Totals join the saved
 * hours with the counter not yet synced, and the per-act total subtracts a mark saved by
 * ClearActCounter. A single persistent instance exists, created on demand through Request or
 * Instance.
 */
using System.Collections;
using UnityEngine;

public class TimeCounter : MonoBehaviour {
    /// <summary>
    /// Values saved under these names are in hours.
    /// </summary>
    const string VALUE_COUNTER_FILE = "tch.svd";
    const string LAST_ACT_COUNTER_FILE = "tlac.svd";
    const string ENTER_ACT3 = "tea3.svd";
    const string ENTER_ACT4 = "tea4.svd";
    
    private static float _counter;
    private static TimeCounter _instance = null;

    public static void Clear() {
        _counter = 0;
    }

    public static TimeCounter Instance {
        get {
            if (_instance == null) {
                _instance = Guaranteed<TimeCounter>.Instance;
            }
            return _instance;
        }
    }

    void Start() {
        if (_instance != null && _instance != this) {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(Tick());
        StartCoroutine(DebugTick());
    }

    /// <summary>
    /// Example: a saved 1.5 plus 1800 counted seconds saves 2.0 and resets the counter to 0.
    /// Without the reset, the next Sync would add the same seconds again.
    /// </summary>
    public static void Sync() {
        var tm = PersistencyAdapter.Current.Load<float>(VALUE_COUNTER_FILE);
        PersistencyAdapter.Current.Save(VALUE_COUNTER_FILE, tm + ThisPlayTime);
        _counter = 0;
        Debug.Log("Sync Total Play time: " + TotalMinutesPlay + "min");
    }

    /// <summary>
    /// Saves the current total as the starting mark for TotalMinutesPlayOnCurrentAct.
    /// </summary>
    public static void ClearActCounter() {
        PersistencyAdapter.Current.Save(LAST_ACT_COUNTER_FILE, TotalPlayTime);
    }

    /// <summary>
    /// Reading Instance is enough to create the object.
    /// </summary>
    public static void Request() {
        var coso = Instance;
    }

    void OnDisable() {
        Sync();
    }

    /// <summary>
    /// Seconds to hours: 3600 counted seconds give 1.
    /// </summary>
    private static float ThisPlayTime {
        get {
            return _counter / 3600;
        }
    }

    private float CurrentTotalPlayTime {
        get {
            float tm = PersistencyAdapter.Current.Load<float>(VALUE_COUNTER_FILE);
            return tm + ThisPlayTime;
        }
    }

    public static float TotalPlayTime {
        get {
            return Instance.CurrentTotalPlayTime;
        }
    }

    public static float TotalMinutesPlay {
        get {
            return Instance.CurrentTotalPlayTime * 60;
        }
    }

    /// <summary>
    /// Example: 150 total minutes with a mark of 2.0 hours gives 30 minutes on the current act.
    /// </summary>
    public static float TotalMinutesPlayOnCurrentAct {
        get {
            return TotalMinutesPlay - PersistencyAdapter.Current.Load<float>(LAST_ACT_COUNTER_FILE) * 60f;
        }
    }

    IEnumerator DebugTick() {
        while (true) {
            Debug.Log("TotalMinutesPlay: " + TotalMinutesPlay + "min on act:" + TotalMinutesPlayOnCurrentAct +"min");
            yield return new WaitForSeconds(300);
        }
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so a timeScale of zero pauses counting.
    /// </summary>
    IEnumerator Tick() {
        while (true) {
            yield return new WaitForSeconds(1);
            _counter++;
        }
    }
}
