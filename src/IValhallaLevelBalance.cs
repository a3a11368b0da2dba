/// <summary>
/// Per-rank balance, modifiers, scenario and music theme for a level.
/// </summary>
public interface IValhallaLevelBalance
{
    BalanceAndCap Balance { get; }
    IModifiersDefinition Modifiers { get; }

    GameScenarioDefinition Scenario { get; }

    EMusicTheme MusicTheme { get; }
}
