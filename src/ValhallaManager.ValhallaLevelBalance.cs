/*
 * Serializable settings for one Valhalla level: the BalanceAndCap used for layouts, the modifiers
 * and the scenario. Music is not stored; it is derived from the scenario asset's name each time
 * MusicTheme is read.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Valhalla por rank
/// </summary>
[Serializable]
public class ValhallaLevelBalance : IValhallaLevelBalance
{
    [SerializeField]
    BalanceAndCap _balance;

    [SerializeField]
    ModifiersDefinition _modifiers;

    [SerializeField]
    GameScenarioDefinition _scenario;

    public BalanceAndCap Balance { get { return _balance; } }

    /// <summary>
    /// Leaves every field at its default; ValhallaProgressiveLevelBalance uses the three-argument
    /// constructor instead.
    /// </summary>
    public ValhallaLevelBalance()
    {
    }

    public ValhallaLevelBalance(BalanceAndCap balance, ModifiersDefinition modifiers, GameScenarioDefinition scenario)
    {
        _balance = balance;
        _modifiers = modifiers;
        _scenario = scenario;
    }

    public IModifiersDefinition Modifiers { get { return _modifiers; } }

    public GameScenarioDefinition Scenario { get { return _scenario; } }

    public EMusicTheme MusicTheme { get { return GetMusic(_scenario); } }

    private static EMusicTheme GetMusic(GameScenarioDefinition scenario)
    {
        // No scenario gives no music theme, and so does any unlisted scenario name.
        if (scenario == null)
            return EMusicTheme.None;
        // Matching is by exact asset name, so a renamed scenario asset falls to None unless its
        // case here is updated too.
        switch (scenario.name)
        {
            case "ShipBackground":
            case "CockpitBackground":
                return EMusicTheme.Vikings;
            case "MoonBackground":
            case "TempleBackground":
                return EMusicTheme.Temple;
            case "LavaBackground":
                return EMusicTheme.Lava;
            case "DefaultBackground":
                return EMusicTheme.Ambassador;
            default:
                return EMusicTheme.None;
        }
    }

    public override string ToString()
    {
        return string.Format("[Modifiers={0}, Balance={1}, Scenario={2}, Music={3}]", Modifiers, Balance.name, Scenario.name, MusicTheme);
    }
}
