/*
 * Serializable effect binding for the tank viking. The unstable hit event registers TriggerPos.
 * The guarded hit and disciplined bonus events register the callback that Trigger builds from the
 * view's transform.
 */
using UnityEngine;

[System.Serializable]
public class TankFxInstance : FxInstance<CLogicVikingTankPiece>
{
  /// <summary>
  /// Stored by integer value, so member order must stay stable for saved assets.
  /// </summary>
  private enum ETankEvent
  {
    OnUnstableHit,
    OnHitGuarded,
    OnDisciplinedBonus
  }
  
  [SerializeField]
  private ETankEvent _event;

  public override void Start(CLogicVikingTankPiece viking, Transform t)
  {
    switch (_event)
    {
    case ETankEvent.OnUnstableHit:
      viking.OnUnstableHit.Register(TriggerPos);
      break;

    case ETankEvent.OnHitGuarded:
      viking.OnHitGuarded.Register(Trigger(t));
      break;

    case ETankEvent.OnDisciplinedBonus:
      viking.OnDisciplinedBonus.Register(Trigger(t));
      break;
    }
  }

  public override string ToString()
  {
    return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
  }
}
