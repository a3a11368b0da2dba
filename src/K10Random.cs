/*
 * Thin wrappers over UnityEngine.Random: a float in 0..1, an int from 0 up to but not including
 * count, and an int in an inclusive range.
 */
using UnityEngine;

public static class K10Random
{
    public static float Value
    {
        get { return Random.value; }
    }

    public static int Less(int count)
    {
        return Random.Range(0, count);
    }

    /// <summary>
    /// max included.
    /// </summary>
    public static int Interval(int min, int max)
    {
        return Random.Range(min, max + 1);
    }
}
