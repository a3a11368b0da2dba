/// <summary>
/// Hero event hub with trait and hat sub-groups. It adds events for acquiring attack power, touch,
/// low mana, attacks and critical hits, finishing a level, potions, healing, energy recharge,
/// escaping hits, skill deployment, skill mode, walking, and each kind of skill used. Every event
/// here is a non-generic IEventRegister and carries no arguments, so listeners must read any
/// details from the hero.
/// </summary>
public interface IVikingEvents
{
    IVikingTraitEvents Traits { get; }
    IVikingHatEvents Hats { get; }

    IEventRegister BeforeAttackPowerAcquire { get; }
    IEventRegister AfterAttackPowerAcquire { get; }

    IEventRegister OnTouch { get; }
    IEventRegister OnOutOfManaWarning { get; }
    IEventRegister OnAttack { get; }
    IEventRegister OnCriticalHit { get; }
    IEventRegister OnLevelFinished { get; }
    IEventRegister OnPotionUsed { get; }
    IEventRegister OnLifeHeal { get; }
    IEventRegister OnEnergyReacharged { get; }
    IEventRegister OnHitEscape { get; }

    IEventRegister OnSkillDeploy { get; }

    IEventRegister OnSkillModeStart { get; }
    IEventRegister OnSkillModeStop { get; }

    IEventRegister OnWalkStart { get; }
    IEventRegister OnWalkStop { get; }
    IEventRegister OnWalkStep { get; }

    IEventRegister OnBasicSkillUsed { get; }
    IEventRegister OnEnhancedSkillUsed { get; }
    IEventRegister OnReplacementSkillUsed { get; }

    IEventRegister BeforeLevelFinished { get; }
}
