/*
 * Generates level balances for ranks beyond the hand-set list. The iteration picks a scenario and
 * a mood, and both change every four iterations. Vigor and fury grow with the iteration. The mood
 * decides which of the blue backpack, fog and anomaly modifiers uses its configured balance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Valhalla por rank
/// </summary>
[Serializable]
public class ValhallaProgressiveLevelBalance
{
    /// <summary>
    /// Number of consecutive iterations that share a scenario and a mood.
    /// </summary>
    const int BALANCE_CYCLE = 4;

    public enum EMood
    {
        NoMood,
        BlueBackpack,
        Fog,
        Anomaly,
    }

    [SerializeField]
    BalanceAndCap _balance;

    [SerializeField]
    List<GameScenarioDefinition> _scenario;

    [SerializeField]
    List<EMood> _moodSequence;

    [SerializeField]
    BlueBackpackBalance _blueBackpackBalance;

    [SerializeField]
    FogModifier _fogBalance;

    [SerializeField]
    AnomalyModifier _anomalyBalance;

    [SerializeField]
    int _initialVigor = 13;

    [SerializeField]
    int _vigorIncrementFrequency = 1;

    [SerializeField]
    int _initialFury = 3;

    [SerializeField]
    int _furyIncrementFrequency = 3;

    public ValhallaProgressiveLevelBalance()
    {
    }

    public IValhallaLevelBalance GetBalance(int iteration)
    {
        Debug.Log("ValhallaProgressiveLevelBalance GetBalance " + iteration);
        Debug.Log("_scenario.Count:" + _scenario.Count + " BALANCE_CYCLE:" + BALANCE_CYCLE);
        // Iteration 9 falls in block 9 / 4 = 2; with 3 scenarios that is index 2, and both lists
        // wrap around when the block passes their length.
        GameScenarioDefinition backgroundSequence = _scenario[(iteration / BALANCE_CYCLE) % _scenario.Count];
        EMood moodDef = _moodSequence[(iteration / BALANCE_CYCLE) % _moodSequence.Count];

        // With the default settings, iteration 9 gives vigor 13 + 9 = 22 and fury 3 + 9 / 3 = 6.
        int vigor = GetValue(iteration, _initialVigor, _vigorIncrementFrequency);
        int fury = GetValue(iteration, _initialFury, _furyIncrementFrequency);

        return new ValhallaLevelBalance(_balance, GetModifierDefinition(vigor, fury, moodDef), backgroundSequence);
    }

    ModifiersDefinition GetModifierDefinition(int vigor, int fury, EMood mood)
    {
        // Only the mood's modifier takes the configured balance; the others are default-built.
        // ModifiersDefinition takes fury before vigor.
        BlueBackpackModifier backpack = new BlueBackpackModifier(mood == EMood.BlueBackpack, _blueBackpackBalance);
        AnomalyModifier anomaly = mood == EMood.Anomaly ? _anomalyBalance : new AnomalyModifier();
        FogModifier fog = mood == EMood.Fog ? _fogBalance : new FogModifier();

        return new ModifiersDefinition(fury, vigor, backpack, anomaly, fog);
    }

    public static int GetValue(int rank, int initial, int incrementFrequency)
    {
        // Integer division raises the value by one every incrementFrequency ranks; a frequency of
        // 0 throws a divide-by-zero error.
        return initial + rank / incrementFrequency;
    }
}
