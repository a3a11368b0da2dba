/*
 * Level content returned by ILevelProvider.BuildLevelData: settings, cutscenes, scenario and
 * parts, with objectives, rewards and fail conditions exposed by index plus count.
 */
using System.Collections.Generic;

public interface ILevelData {
    IModifiersDefinition Modifiers { get; }
    
	FungusCutscene StartCutscene { get; }
	FungusCutscene FailCutscene { get; }
	FungusCutscene EndingCutscene { get; }
	EMusicTheme MusicTheme{ get; }

    GameScenarioDefinition Scenario { get; }
	IChancesCollection ScenarioFlags { get; }
	List<LevelRequirement> Requirements { get; }
	List<VipMonsterDefinition> Vips { get; }

    string Name {
        get;
    }

    bool IsTutorial { get; }

    ILevelPart GetPart(int i);
	/// <summary>
	/// Objectives, rewards and fail conditions are read one at a time through these getters and
	/// their count properties, not as collections.
	/// </summary>
	ICondition GetObjective(int i);
	int ObjectivesCount { get; }

    IReward GetReward(int i);
	int RewardsCount { get; }

    ICondition GetFailCondition(int i);
	int FailConditionsCount { get; }
}
