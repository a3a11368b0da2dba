/*
 * Abstract base that supplies level data through abstract accessors and implements part lookup on
 * top of an ordered list of part definitions. Subclasses provide a part by its position in the
 * list plus the part count, and GetPart maps any part ID onto one of those parts.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseLevelCapsule : ILevelData
{
    public abstract bool IsTutorial
    {
        get;
    }
    public abstract ICondition GetObjective(int i);
    public abstract int ObjectivesCount
    {
        get;
    }

    public abstract IReward GetReward(int i);
    public abstract int RewardsCount
    {
        get;
    }

    public abstract ICondition GetFailCondition(int i);
    public abstract int FailConditionsCount
    {
        get;
    }

    protected abstract ILevelPart GetPartDefinition(int i);
    protected abstract int PartCount { get; }

    public abstract IModifiersDefinition Modifiers { get; }

    public abstract EMusicTheme MusicTheme { get; }

    public abstract GameScenarioDefinition Scenario { get; }

    public abstract IChancesCollection ScenarioFlags { get; }

    public abstract string Name { get; }

    public abstract FungusCutscene StartCutscene { get; }

    public abstract FungusCutscene EndingCutscene { get; }

    public abstract FungusCutscene FailCutscene { get; }

    public abstract List<LevelRequirement> Requirements { get; }

	public abstract List<VipMonsterDefinition> Vips { get; }

	/// <summary>
	/// Walks the parts in list order, assuming they are sorted by ascending Index, and returns
	/// either the exact match or the last part whose Index is below partID. Example: indexes 0, 3,
	/// 7 and partID 5; at i=2 the Index 7 exceeds 5, so the part at position 1 (Index 3) is
	/// returned.
	/// </summary>
	ILevelPart ILevelData.GetPart(int partID)
    {
        for (int i = 0; i < PartCount; i++)
        {
            ILevelPart current = GetPartDefinition(i);
            if (partID == current.Index)
            {
                return current;
            }
            if (partID < current.Index)
            {
                if (i > 0)
                {
                    ILevelPart part = GetPartDefinition(i - 1);
                    return part;
                }
                else
                {
                    // A partID below the first part's Index yields a new default part instead of
                    // null.
                    return new LevelPartData();
                }
            }
        }
        // A partID beyond every Index keeps the last part; with no parts at all a default part is
        // returned, so callers never receive null.
        if (PartCount > 0)
        {
            ILevelPart part = GetPartDefinition(PartCount - 1);
            return part;
        }
        else
        {
            return new LevelPartData();
        }
    }
}
