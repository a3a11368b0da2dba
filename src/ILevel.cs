/// <summary>
/// A playable level exposing modifiers, rewards, objectives, fail conditions, requirements, VIP
/// monsters, music, scenario, cutscenes and parts. Its lifecycle runs through Start with a run,
/// Complete, Finish and Reset. Objectives and fail conditions are both typed as
/// IConditionsCollection, and the interface extends the old piece factory.
/// </summary>
public interface ILevel : IOldPieceFactory {
    IModifiersDefinition Modifiers { get; }
    IRewardCollection Rewards { get; }

    IConditionsCollection Objectives { get; }
    IConditionsCollection FailConditions { get; }
    System.Collections.Generic.List<LevelRequirement> Requirements { get; }
    System.Collections.Generic.List<VipMonsterDefinition> Vips { get; }

    EMusicTheme MusicTheme{ get; }

    GameScenarioDefinition Scenario { get; }
	IChancesCollection ScenarioFlags { get; }

    ILevelEvents Events { get; }

    ILevelPart GetPart(int part);

	FungusCutscene StartCutscene { get; }
	FungusCutscene EndingCutscene { get; }
	FungusCutscene FailCutscene { get; }

    bool IsTutorial { get;  }
    string Name { get; }

    void Finish();

    void Start(IRun run);

    void Complete();
    void Reset();
}
