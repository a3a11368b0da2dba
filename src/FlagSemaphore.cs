/*
 * Keeps, for each flag name, the set of objects holding it, and fires OnChangeState with the name
 * and true when the first holder locks it, or false when the last holder releases it. An emptied
 * set is removed at once, so a flag is locked exactly while its name has an entry.
 */
using System.Collections.Generic;

/// <summary>
/// A set of named flags, each locked while at least one object holds it.
/// </summary>
public class FlagSemaphore : IFlagSemaphore
{
    private Dictionary<string, HashSet<object>> _locks = new Dictionary<string, HashSet<object>>();

    private CEventSlot<string, bool> _onChangeState = new CEventSlot<string, bool>();

    public FlagSemaphore()
    {
    }

    public FlagSemaphore(System.Action<string, bool> onChangeState)
    {
        _onChangeState.Register(onChangeState);
    }

    public IEventRegister<string, bool> OnChangeState { get { return _onChangeState; } }

    public void Lock(string lockName, object activator)
    {
        HashSet<object> holders;
        if (!_locks.TryGetValue(lockName, out holders))
        {
            holders = new HashSet<object>();
            _locks.Add(lockName, holders);
        }

        // The HashSet ignores a repeated lock by the same activator, so the count stays 1, no
        // second true event fires, and one release unlocks it.
        holders.Add(activator);

        if (holders.Count == 1)
        {
            _onChangeState.Trigger(lockName, true);
        }
    }

    public void Release(string lockName, object releaser)
    {
        HashSet<object> holders;
        // A release of an unknown flag, or by an object that never locked it, is ignored and fires
        // no event.
        if (!_locks.TryGetValue(lockName, out holders) || !holders.Remove(releaser))
        {
            return;
        }

        if (holders.Count == 0)
        {
            _locks.Remove(lockName);
            _onChangeState.Trigger(lockName, false);
        }
    }

    public bool Locked(string lockName)
    {
        return _locks.ContainsKey(lockName);
    }

    /// <summary>
    /// Unlocks every flag before reporting any, so listeners already see all flags cleared.
    /// </summary>
    public void Clear()
    {
        List<string> unlocked = new List<string>(_locks.Keys);
        _locks.Clear();

        for (int i = 0; i < unlocked.Count; i++)
        {
            _onChangeState.Trigger(unlocked[i], false);
        }
    }
}
