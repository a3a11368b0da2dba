/// <summary>
/// Adapts a LevelInstance component to the level-data contract by reading each value straight from
/// it, so later edits to the instance show through on the next read. Objectives, rewards and fail
/// conditions are built by calling Build on each indexed entry every time one is requested. Parts
/// are returned as the stored objects, which BaseLevelCapsule then searches by Index.
/// </summary>
public class LevelCapsule : BaseLevelCapsule
{
    private LevelInstance _levelInstance;
    private GameScenarioDefinition _scenario;
    private IChancesCollection _scenarioFlags;

    /// <summary>
    /// Leaves _levelInstance null, and every accessor below dereferences it, so only the other
    /// constructor yields a capsule whose members can be read.
    /// </summary>
    public LevelCapsule()
    {
    }

    public LevelCapsule(LevelInstance levelInstance)
    {
        _levelInstance = levelInstance;
    }

    public override string Name
    {
        get
        {
            // Component.name is the name of the GameObject the LevelInstance sits on.
            return _levelInstance.name;
        }
    }

    public override IModifiersDefinition Modifiers
    {
        get
        {
            return _levelInstance.Modifiers;
        }
    }

    public override bool IsTutorial
    {
        get
        {
            return _levelInstance.IsTutorial;
        }
    }

    public override EMusicTheme MusicTheme
    {
        get { return _levelInstance.MusicTheme; }
    }

    public override GameScenarioDefinition Scenario
    {
        get
        {
            return _levelInstance.Scenario;
        }
    }

    public override IChancesCollection ScenarioFlags
    {
        get
        {
            // LevelInstance creates a new FlagChances on each read of this property.
            return _levelInstance.ScenarioFlags;
        }
    }

    /// <summary>
    /// Positions index the serialized Parts list in its stored order, and BaseLevelCapsule.GetPart
    /// relies on that order ascending by Index.
    /// </summary>
    protected override ILevelPart GetPartDefinition(int i)
    {
        return _levelInstance.Parts[i];
    }

    protected override int PartCount
    {
        get
        {
            return _levelInstance.Parts.Count;
        }
    }

    /// <summary>
    /// Build is called on every request, so repeated calls for the same index return separate
    /// results.
    /// </summary>
    public override ICondition GetObjective(int i)
    {
        return _levelInstance.Goals[i].Build();
    }

    public override IReward GetReward(int i)
    {
        return _levelInstance.Rewards[i].Build();
    }

    public override ICondition GetFailCondition(int i)
    {
        return _levelInstance.FailConditions[i].Build();
    }

    /// <summary>
    /// This count and GetObjective both read the Goals list, keeping them in step.
    /// </summary>
    public override int ObjectivesCount
    {
        get
        {
            return _levelInstance.Goals.Count;
        }
    }

    public override int RewardsCount
    {
        get
        {
            return _levelInstance.Rewards.Count;
        }
    }

    public override int FailConditionsCount
    {
        get
        {
            return _levelInstance.FailConditions.Count;
        }
    }

    public override FungusCutscene StartCutscene
    {
        get
        {
            // The start cutscene is the instance's entry cutscene, and the ending cutscene below
            // is its win cutscene.
            return _levelInstance.EntryCutscene;
        }
    }

    public override FungusCutscene EndingCutscene
    {
        get
        {
            return _levelInstance.WinCutscene;
        }
    }

    public override FungusCutscene FailCutscene
    {
        get
        {
            return _levelInstance.FailCutscene;
        }
    }

    public override System.Collections.Generic.List<LevelRequirement> Requirements
    {
        get
        {
            return _levelInstance.Requirements;
        }
    }

	public override System.Collections.Generic.List<VipMonsterDefinition> Vips
	{
		get
		{
			// Reads the VipsMonsters list itself.
			return _levelInstance.VipsMonsters;
		}
	}
}
