using UnityEngine;

/// <summary>
/// Rolls percentage checks: Random.Range(0,100) yields 0 to 99, so a chance of 30 succeeds on 30 of
/// 100 rolls, and each roll is logged.
/// </summary>
public static class GameDice
{
    public static bool Predict(int chance, string name)
    {
        var result = Random.Range(0, 100);
        Debug.Log(name + ": " + result + " < " + chance + " = " + (result < chance));
        return result < chance;
    }
    public static bool Predict(int chance, int bonus, string name)
    {
        // A base chance of zero or less fails even when the bonus is positive.
        if (chance <= 0)
            return false;
        return Predict(chance+bonus, name);
    }
}
