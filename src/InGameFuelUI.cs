/*
 * The level screen's fuel gauge, shown for a while when fuel is collected (the longest request wins).
 */
using UnityEngine;

public class InGameFuelUI : MonoBehaviour
{
    /// <summary>
    /// The most recently woken instance; ShowSeconds does nothing while there is none.
    /// </summary>
    private static InGameFuelUI s_instance;

    [SerializeField]
    private Animator _animator;

    private float _remaining;

    public static void ShowSeconds(float seconds)
    {
        if (s_instance != null)
        {
            s_instance.Show(seconds);
        }
    }

    private void Awake()
    {
        s_instance = this;
        if (_animator == null)
        {
            _animator = GetComponentInChildren<Animator>();
        }
    }

    private void OnDestroy()
    {
        // The static is cleared only if it still points here, so a newer instance isn't unset.
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private void Show(float seconds)
    {
        // Max keeps the longer of the running time and the new request: 1 second left plus a 3
        // second request gives 3, not 4.
        _remaining = Mathf.Max(_remaining, seconds);
        SetActive(true);
    }

    private void Update()
    {
        // Counting stops once the gauge is hidden, so IsActive is set to false only once.
        if (_remaining <= 0f)
        {
            return;
        }
        _remaining -= Time.deltaTime;
        if (_remaining <= 0f)
        {
            SetActive(false);
        }
    }

    private void SetActive(bool active)
    {
        if (_animator != null)
        {
            _animator.SetBool("IsActive", active);
        }
    }
}
