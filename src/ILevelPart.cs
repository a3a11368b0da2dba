/// <summary>
/// One level part: index, layout, lanes, scenario, flags and events, plus conversion between real
/// and virtual Y.
/// </summary>
public interface ILevelPart {
    int Index { get; }
    ILevelLayout Layout { get; }
    int Lanes { get; }

    int realY (int y);
    int virtualY (int y);

    GameScenarioDefinition Scenario { get; }
	IChancesCollection ScenarioFlags { get; }
    IGameEventsCollection Events { get; }
}
