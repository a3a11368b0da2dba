/*
 * Wraps an ordered list of conditions, forwards lifecycle and snapshot calls to every member in
 * insertion order, and answers questions about their Completed state. Add and Remove only change
 * the list. A condition added after Init stays unbound until Init is called again, and one removed
 * while bound is not finished.
 */
using System.Collections.Generic;
using System.Collections;
public class ConditionsCollection : IConditionsCollection
{
    List<ICondition> _conditions = new List<ICondition>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

	public void Init(IRun run)
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition condition = _conditions[i];
            condition.Init(run);
        }
    }

    public void Finish()
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition condition = _conditions[i];
            condition.Finish();
        }
    }

    public int Count { get { return _conditions.Count; } }

    public void Add(ICondition obj)
    {
        _conditions.Add(obj);
    }

    public void AddRange(IEnumerable<ICondition> objs)
    {
        _conditions.AddRange(objs);
    }

    public void Remove(ICondition obj)
    {
        _conditions.Remove(obj);
    }

    public void RemoveAt(int i)
    {
        _conditions.RemoveAt(i);
    }

    /// <summary>
    /// True when at least one member of type T is not yet Completed. Only Completed is checked, not
    /// whether that member is bound to a run.
    /// </summary>
    public bool HasActive<T>() where T : ICondition
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            if (_conditions[i] is T && _conditions[i].Completed == false)
                return true;
        }
        return false;
    }

    internal void Reset()
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition condition = _conditions[i];
            condition.Reset();
        }
    }

    public void TakeSnapshot()
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition condition = _conditions[i];
            condition.TakeSnapshot();
        }
    }

    public void RevertToSnapshot()
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition condition = _conditions[i];
            condition.RevertToSnapshot();
        }
    }

    public void Clear()
    {
        _conditions.Clear();
    }

    /// <summary>
    /// Returns the first member assignable to T in list order, or default(T), which is null for
    /// interface or class types, when none matches.
    /// </summary>
    public T Get<T>() where T : ICondition
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            ICondition c = _conditions[i];
            if (c is T)
                return (T)c;
        }
        return default(T);
    }

    public ICondition this[int i]
    {
        get { return _conditions[i]; }
    }

    /// <summary>
    /// With no members the loop never runs, so All is true while Any is false. A mission with no
    /// objectives therefore counts as complete.
    /// </summary>
    public bool All
    {
        get 
        { 
            for (int i = 0; i < _conditions.Count; i++)
            {
                if (!_conditions[i].Completed)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Stops at the first completed member. The result only says whether some member is complete,
    /// not which or how many.
    /// </summary>
    public bool Any
    {
        get
        {
            for (int i = 0; i < _conditions.Count; i++)
            {
                if (_conditions[i].Completed)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the list's own enumerator, so adding or removing members during a foreach over the
    /// collection throws.
    /// </summary>
    public IEnumerator<ICondition> GetEnumerator()
    {
        return _conditions.GetEnumerator();
    }
}
