/*
 * A value with a weight for weighted random picks; balance entries extend Weighted<T>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Weighted<T>
{
    [SerializeField]
    protected T _t;
    [SerializeField]
    protected float _weight;

    public Weighted()
    {
    }

    public Weighted(T t, float weight)
    {
        _t = t;
        _weight = weight;
    }

    public static T Random(IEnumerable<Weighted<T>> items)
    {
        List<Weighted<T>> list = new List<Weighted<T>>(items);
        int id = RandomIDOf(list);
        return id >= 0 ? list[id]._t : default(T);
    }

    internal static float TotalOf(IEnumerable<Weighted<T>> items)
    {
        float total = 0f;
        foreach (Weighted<T> item in items)
        {
            total += Mathf.Max(item._weight, 0f);
        }
        return total;
    }

    internal static int RandomIDOf(IList<Weighted<T>> items)
    {
        float total = TotalOf(items);
        if (items.Count == 0 || total <= 0f)
        {
            return -1;
        }

        float roll = UnityEngine.Random.value * total;
        for (int i = 0; i < items.Count; i++)
        {
            float weight = Mathf.Max(items[i]._weight, 0f);
            if (roll < weight)
            {
                return i;
            }
            roll -= weight;
        }

        // A roll of exactly the total lands on the last item that can be picked.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (items[i]._weight > 0f)
            {
                return i;
            }
        }
        return -1;
    }
}

public static class Weighted
{
    public static float Total<T>(IEnumerable<Weighted<T>> items)
    {
        return Weighted<T>.TotalOf(items);
    }

    /// <summary>
    /// -1 when there is nothing to pick from.
    /// </summary>
    public static int RandomID<T>(IEnumerable<Weighted<T>> items)
    {
        return Weighted<T>.RandomIDOf(new List<Weighted<T>>(items));
    }
}
