/*
 * Callback registries at three levels of keying: no key, one key of type T, or a pair of keys T
 * and K. Each Register adds a parameterless Action to a list at most once, and each Unregister
 * reports whether it removed one. Each Trigger runs the matching lists in registration order. The
 * keyed variants also keep an unkeyed list, so a listener can receive every trigger or only the
 * triggers carrying a given key. A key's list is created on its first registration and is never
 * removed, even after it is emptied.
 */
using System;
using System.Collections.Generic;

public class BroadEvent: IBroadEventRegister
{
    List<Action> _events = new List<Action>();

    /// <summary>
    /// Walks the list by index and re-reads Count on each step, so a handler registered during the
    /// pass also runs in that pass, while a removal during it shifts the following entries down one
    /// slot.
    /// </summary>
    void TriggerAll(List<Action> acts)
    {
        for (int i = 0; i < acts.Count; i++)
            acts[i]();
    }


    public void Trigger()
    {
        TriggerAll(_events);
    }

    /// <summary>
    /// Duplicates are detected by delegate equality, so registering the same method on the same
    /// target twice still runs it once per trigger.
    /// </summary>
    public void Register(Action act)
    {
        if (!_events.Contains(act))
            _events.Add(act);
    }

    public bool Unregister(Action act)
    {
        return _events.Remove(act);
    }
}

public class BroadEvent<T> : IBroadEventRegister, IBroadEventRegister<T>
{
    /// <summary>
    /// A key is added on its first Register and keeps an empty list after all its handlers are
    /// unregistered.
    /// </summary>
    Dictionary<T, List<Action>> _specificEvents = new Dictionary<T, List<Action>>();
    List<Action> _genericEvents = new List<Action>();

    void TriggerAll(List<Action> acts)
    {
        for (int i = 0; i < acts.Count; i++)
            acts[i]();
    }

    /// <summary>
    /// Unkeyed handlers run before those registered for t; a t with no entry runs only the unkeyed
    /// ones.
    /// </summary>
    public void Trigger(T t)
    {
        TriggerAll(_genericEvents);
        List<Action> acts;
        if (_specificEvents.TryGetValue(t, out acts))
            TriggerAll(acts);
    }
    public void Register(T t, Action act)
    {
        List<Action> acts;
        if (!_specificEvents.TryGetValue(t, out acts))
        {
            acts = new List<Action>();
            _specificEvents.Add(t, acts);
        }
        if (!acts.Contains(act))
            acts.Add(act);
    }

    /// <summary>
    /// Returns false both when t was never registered and when act is not in its list.
    /// </summary>
    public bool Unregister(T t, Action act)
    {
        List<Action> acts;
        if (!_specificEvents.TryGetValue(t, out acts))
        {
            return false;
        }
        return acts.Remove(act);
    }

    public void Register(Action act)
    {
        if (!_genericEvents.Contains(act))
            _genericEvents.Add(act);
    }

    public bool Unregister(Action act)
    {
        return _genericEvents.Remove(act);
    }
}

public class BroadEvent<T, K> : IBroadEventRegister, IBroadEventRegister<T,K>, IBroadEventRegister<T>
{
    /// <summary>
    /// Holds only registrations that name both keys, keyed first by T and then by K; Register(T, K,
    /// Action) builds it one level at a time.
    /// </summary>
    Dictionary<T, Dictionary<K, List<Action>>> _TKSpecificEvents = new Dictionary<T, Dictionary<K, List<Action>>>();

    Dictionary<T, List<Action>> _TSpecificEvents = new Dictionary<T, List<Action>>();
    Dictionary<K, List<Action>> _KSpecificEvents = new Dictionary<K, List<Action>>();
    List<Action> _genericEvents = new List<Action>();

    void TriggerAll(List<Action> acts)
    {
        for (int i = 0; i < acts.Count; i++)
            acts[i]();
    }

    /// <summary>
    /// Run order is unkeyed, then k, then for each t its T-only handlers followed by its (t, k)
    /// handlers. For ts = [a, b] that is generic, k, a, (a,k), b, (b,k). A value listed twice in ts
    /// runs its handlers twice, and an empty ts still runs the first two groups.
    /// </summary>
    public void Trigger(List<T> ts, K k)
    {
        TriggerAll(_genericEvents);
        List<Action> acts; 

        if (_KSpecificEvents.TryGetValue(k, out acts))
            TriggerAll(acts);

        foreach (var t in ts)
        {
            if(_TSpecificEvents.TryGetValue(t, out acts))
                TriggerAll(acts);

            Dictionary<K, List<Action>> kDictionnary;
            if (_TKSpecificEvents.TryGetValue(t, out kDictionnary) && kDictionnary.TryGetValue(k, out acts))
                TriggerAll(acts);
        }
    }

    public void Register(T t, K k, Action act)
    {
        Dictionary<K, List<Action>> kDictionnary;
        if (!_TKSpecificEvents.TryGetValue(t, out kDictionnary))
        {
            kDictionnary = new Dictionary<K, List<Action>>();
            _TKSpecificEvents.Add(t, kDictionnary);
        }

        List<Action> acts;
        if (!kDictionnary.TryGetValue(k, out acts))
        {
            acts = new List<Action>();
            kDictionnary.Add(k, acts);
        }
        if (!acts.Contains(act))
            acts.Add(act);
    }

    /// <summary>
    /// Returns false at whichever level is missing, without creating any entries.
    /// </summary>
    public bool Unregister(T t, K k, Action act)
    {
        Dictionary<K, List<Action>> kDictionnary;
        if (!_TKSpecificEvents.TryGetValue(t, out kDictionnary))
            return false;
        List<Action> acts;
        if (!kDictionnary.TryGetValue(k, out acts))
            return false;
        return acts.Remove(act);
    }


    public void Register(T t, Action act)
    {
        List<Action> acts;
        if (!_TSpecificEvents.TryGetValue(t, out acts))
        {
            acts = new List<Action>();
            _TSpecificEvents.Add(t, acts);
        }
        if (!acts.Contains(act))
            acts.Add(act);
    }

    public bool Unregister(T t, Action act)
    {
        List<Action> acts;
        if (!_TSpecificEvents.TryGetValue(t, out acts))
        {
            return false;
        }
        return acts.Remove(act);
    }

    public void Register(K k, Action act)
    {
        List<Action> acts;
        if (!_KSpecificEvents.TryGetValue(k, out acts))
        {
            acts = new List<Action>();
            _KSpecificEvents.Add(k, acts);
        }
        if (!acts.Contains(act))
            acts.Add(act);
    }

    public bool Unregister(K k, Action act)
    {
        List<Action> acts;
        if (!_KSpecificEvents.TryGetValue(k, out acts))
        {
            return false;
        }
        return acts.Remove(act);
    }

    public void Register(Action act)
    {
        if (!_genericEvents.Contains(act))
            _genericEvents.Add(act);
    }

    public bool Unregister(Action act)
    {
        return _genericEvents.Remove(act);
    }
}
