/*
 * The game's random draws, all from UnityEngine.Random: a float in 0..1, an index below a count,
 * and an integer between two bounds, both included.
 */
using UnityEngine;

public static class K10Random
{
    /// <summary>
    /// A float from 0 to 1.
    /// </summary>
    public static float Value
    {
        get { return Random.value; }
    }

    /// <summary>
    /// An integer from 0 up to, not including, count: Less(3) gives 0, 1 or 2.
    /// </summary>
    public static int Less(int count)
    {
        return Random.Range(0, count);
    }

    /// <summary>
    /// An integer from min to max, both included: Interval(2, 4) gives 2, 3 or 4.
    /// </summary>
    public static int Interval(int min, int max)
    {
        return Random.Range(min, max + 1);
    }
}
