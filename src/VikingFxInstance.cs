/*
 * Serializable effect binding for any viking. The event picked in the inspector selects one of the
 * piece's general events, reached through its Events object. Start registers on it the callback
 * that Trigger builds from the view's transform. Every case uses that same transform-based
 * callback, unlike the class-specific bindings that register TriggerPos for hit events. Each call
 * to Start adds another registration.
 */
using UnityEngine;

[System.Serializable]
public class VikingFxInstance : FxInstance<LogicVikingPiece>
{
  /// <summary>
  /// Unity serializes the chosen member by its integer value, so new members belong at the end;
  /// inserting or reordering them would change what existing prefabs select.
  /// </summary>
  private enum EVikingEvent
  {
    BeforeAttackPowerAcquire,
    AfterAttackPowerAcquire,
    OnTouch,
    OnOutOfManaWarning,
    OnAttack,
    OnCriticalHit,
    OnLevelFinished,
    OnPotionUsed,
    OnLifeHeal,
    OnEnergyReacharged,
    OnHitEscape,
    OnSkillDeploy,
    OnSkillModeStart,
    OnSkillModeStop,
    OnWalkStart,
    OnWalkStop,
    OnWalkStep,
    OnBasicSkillUsed,
    OnEnhancedSkillUsed,
    OnReplacementSkillUsed,
    BeforeLevelFinished
  }

  [SerializeField]
  private EVikingEvent _event;

  public override void Start(LogicVikingPiece viking, Transform t)
  {
    // A value outside the enum matches no case and registers nothing.
    switch (_event)
    {
    case EVikingEvent.BeforeAttackPowerAcquire:
      viking.Events.BeforeAttackPowerAcquire.Register(Trigger(t));
      break;

    case EVikingEvent.AfterAttackPowerAcquire:
      viking.Events.AfterAttackPowerAcquire.Register(Trigger(t));
      break;

    case EVikingEvent.OnTouch:
      viking.Events.OnTouch.Register(Trigger(t));
      break;

    case EVikingEvent.OnOutOfManaWarning:
      viking.Events.OnOutOfManaWarning.Register(Trigger(t));
      break;

    case EVikingEvent.OnAttack:
      viking.Events.OnAttack.Register(Trigger(t));
      break;

    case EVikingEvent.OnCriticalHit:
      viking.Events.OnCriticalHit.Register(Trigger(t));
      break;

    case EVikingEvent.OnLevelFinished:
      viking.Events.OnLevelFinished.Register(Trigger(t));
      break;

    case EVikingEvent.OnPotionUsed:
      viking.Events.OnPotionUsed.Register(Trigger(t));
      break;

    case EVikingEvent.OnLifeHeal:
      viking.Events.OnLifeHeal.Register(Trigger(t));
      break;

    case EVikingEvent.OnEnergyReacharged:
      viking.Events.OnEnergyReacharged.Register(Trigger(t));
      break;

    case EVikingEvent.OnHitEscape:
      viking.Events.OnHitEscape.Register(Trigger(t));
      break;

    case EVikingEvent.OnSkillDeploy:
      viking.Events.OnSkillDeploy.Register(Trigger(t));
      break;

    case EVikingEvent.OnSkillModeStart:
      viking.Events.OnSkillModeStart.Register(Trigger(t));
      break;

    case EVikingEvent.OnSkillModeStop:
      viking.Events.OnSkillModeStop.Register(Trigger(t));
      break;

    case EVikingEvent.OnWalkStart:
      viking.Events.OnWalkStart.Register(Trigger(t));
      break;

    case EVikingEvent.OnWalkStop:
      viking.Events.OnWalkStop.Register(Trigger(t));
      break;

    case EVikingEvent.OnWalkStep:
      viking.Events.OnWalkStep.Register(Trigger(t));
      break;

    case EVikingEvent.OnBasicSkillUsed:
      viking.Events.OnBasicSkillUsed.Register(Trigger(t));
      break;

    case EVikingEvent.OnEnhancedSkillUsed:
      viking.Events.OnEnhancedSkillUsed.Register(Trigger(t));
      break;

    case EVikingEvent.OnReplacementSkillUsed:
      viking.Events.OnReplacementSkillUsed.Register(Trigger(t));
      break;

    case EVikingEvent.BeforeLevelFinished:
      viking.Events.BeforeLevelFinished.Register(Trigger(t));
      break;
    }
  }

  public override string ToString()
  {
    // Puts the chosen event name in front of the base description so log lines tell instances
    // apart.
    return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
  }
}
