/*
 * Serializable effect binding for the shooter viking. The event chosen in the inspector decides
 * which one of the piece's events Start registers on. Passive events register the callback that
 * Trigger builds from the view's transform. Mortar hit, ricochet and explosion events register
 * TriggerPos directly.
 */
using UnityEngine;

[System.Serializable]
public class ShooterFxInstance : FxInstance<CLogicVikingShooterPiece>
{
  /// <summary>
  /// Unity stores the chosen member by its integer value, so inserting or reordering members
  /// changes what saved assets select.
  /// </summary>
  private enum EShooterEvent
  {
    OnChieftanPassive,
    OnReloadPassive,
    OnWarlordPassive,
    OnMortarTargetHit,
    OnEnhancedMortarTargetHit,
    OnMortarRiccochetLeft,
    OnMortarRiccochetRight,
    OnMortarRiccochetUp,
    OnMortarRiccochetDown,
    OnMonsterExplosion
  }

  [SerializeField]
  private EShooterEvent _event;

  public override void Start(CLogicVikingShooterPiece viking, Transform t)
  {
    switch (_event)
    {
    case EShooterEvent.OnChieftanPassive:
      viking.OnChieftanPassive.Register(Trigger(t));
      break;

    case EShooterEvent.OnReloadPassive:
      viking.OnReloadPassive.Register(Trigger(t));
      break;

    case EShooterEvent.OnWarlordPassive:
      viking.OnWarlordPassive.Register(Trigger(t));
      break;

    case EShooterEvent.OnMortarTargetHit:
      viking.OnMortarTargetHit.Register(TriggerPos);
      break;

    case EShooterEvent.OnEnhancedMortarTargetHit:
      viking.OnEnhancedMortarTargetHit.Register(TriggerPos);
      break;

    case EShooterEvent.OnMortarRiccochetLeft:
      viking.OnMortarRiccochetLeft.Register(TriggerPos);
      break;

    case EShooterEvent.OnMortarRiccochetRight:
      viking.OnMortarRiccochetRight.Register(TriggerPos);
      break;

    case EShooterEvent.OnMortarRiccochetUp:
      viking.OnMortarRiccochetUp.Register(TriggerPos);
      break;

    case EShooterEvent.OnMortarRiccochetDown:
      viking.OnMortarRiccochetDown.Register(TriggerPos);
      break;

    case EShooterEvent.OnMonsterExplosion:
      viking.OnMonsterExplosion.Register(TriggerPos);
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
