/*
 * Data for one hero: class, colors, name, GUID, trait, XP and owned upgrades. Derived stats such
 * as life, energy, attack, level, progression and bonuses come from Calculate methods instead of
 * stored properties.
 */
using System;
using System.Collections.Generic;

public interface IVikingData
{
    IVikingClass GetVikingClass();

    IVikingColors Colors { get; }

    int UpgradesBits { get; }
    int XP { get; }
    string Name { get; }
    Guid GUID { get; }
    ETrait TraitType { get; }
    void ApplyTrait(ETrait trait);

    /// <summary>
    /// LevelEval and LevelProgressionEval take any XP value, not only this hero's current XP.
    /// </summary>
    int LevelEval( int xp );
    float LevelProgressionEval(int xp);

    bool HasEnhancementSkill { get; }
    bool HasReplacementSkill { get; }

    int CalculateMaxLife();
    int CalculateMaxEnergy();
    int CalculateAttackPower();
    int CalculateLevel();
    float CalculateLevelProgression();
    int CountOwnedUpgrade();
    float CalculateGoldBonus();
    float CalculateFuelBonus();
    int CalculateUpgradeCredits();

    IEnumerable<IVikingUpgrade> GetOwnedUpgrades();
    /// <summary>
    /// CanApplyUpgrade returns an EUpgradeApplyResult, while ApplyUpgrade only returns a bool.
    /// </summary>
    EUpgradeApplyResult CanApplyUpgrade(VikingUpgrade upgrade);
    bool ApplyUpgrade(VikingUpgrade upgrade);
    bool RemoveUpgrade(VikingUpgrade upgrade);

    void ForceUpgrade(VikingUpgrade upgrade);

    bool HasUpgrade(int tier, int upgrade);
    bool HasUpgrade(VikingUpgrade upgrade);
    string UpgradeName(int tier, int upgrade);
    VikingUpgrade Upgrade(int tier, int upgrade);
    bool UpgradeSkillTierIsOpen(int i);
    bool UpgradeAttributeTierIsOpen(int i);
    List<VikingUpgradeTier> GetUpgradeTiers();

    /// <summary>
    /// group is nullable, and canShareXp defaults to false.
    /// </summary>
    void GainXP(uint xp, EXpRewardType? group, bool canAccumulateBonus, bool canShareXp = false);
    IEventRegister<int> OnXpChange { get; }
    IEventRegister<int, int> OnLevelChanged { get; }
    void SnapXP();
    void RevertXP();
}
