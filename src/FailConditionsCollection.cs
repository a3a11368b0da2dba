/*
 * Holds the fail conditions of a run. Init and Finish pass the run on to every member in list
 * order, and AnyFail reports whether any member's Fail flag is set. Get<T> returns the first
 * member of type T, or default(T) when none matches.
 */
using System.Collections.Generic;
using System.Collections;
public class FailConditionsCollection : IFailConditionsCollection
{
    List<IFailCondition> _conditions = new List<IFailCondition>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Members added after this call are not bound to the run until Init runs again.
    /// </summary>
    public void Init(IRun run)
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            IFailCondition condition = _conditions[i];
            condition.Init(run);
        }
    }

    public void Finish()
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            IFailCondition condition = _conditions[i];
            condition.Finish();
        }
    }

    public int Count { get { return _conditions.Count; } }

    public void Add(IFailCondition obj)
    {
        _conditions.Add(obj);
    }

    public void AddRange(IEnumerable<IFailCondition> objs)
    {
        _conditions.AddRange(objs);
    }

    public void Remove(IFailCondition obj)
    {
        _conditions.Remove(obj);
    }

    public void RemoveAt(int i)
    {
        _conditions.RemoveAt(i);
    }

    public void Clear()
    {
        _conditions.Clear();
    }

    public T Get<T>() where T : IFailCondition
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            IFailCondition c = _conditions[i];
            if (c is T)
                return (T)c;
        }
        return default(T);
    }

    public IFailCondition this[int i]
    {
        get { return _conditions[i]; }
    }

    /// <summary>
    /// Stops at the first failing member. An empty collection never reports failure.
    /// </summary>
    public bool AnyFail
    {
        get
        {
            for (int i = 0; i < _conditions.Count; i++)
            {
                if (_conditions[i].Fail)
                    return true;
            }
            return false;
        }
    }

    public IEnumerator<IFailCondition> GetEnumerator()
    {
		return _conditions.GetEnumerator();
    }
}
