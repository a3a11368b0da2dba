/*
 * Hat data: type, ids, rank, owner and own Guid, text, and stat bonuses.
 */
using System;

public interface IHat {
    EHatType Type { get; }
    int ID { get; }
    int ViewID { get; }
    int Rank { get; }

    Guid Onwner { get; }
    Guid GUID { get; }

    string Name { get; }
    string Description { get; }

    int LifeBonus { get; }
    int EnergyBonus { get; }
    int AttackBonus { get; }
    int SkillDamageBonus { get; }
    int CounterHitDamage { get; }
    /// <summary>
    /// The XP, gold and fuel bonuses are floats, while the other bonuses are integers.
    /// </summary>
    float XpBonus { get; }
    float GoldBonus { get; }
    float FuelBonus { get; }
    int SkillTriggerBonus { get; }

    /// <summary>
    /// These bonuses are named for the party rather than the wearer.
    /// </summary>
    int PartyLifeBonus { get; }
    int PartyAttackBonus { get; }
    int AttackBonusAfterKill { get; }
}
