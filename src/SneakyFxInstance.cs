/*
 * Serializable effect binding for the sneaky viking; Start registers on the one event picked in
 * the inspector. The opportunism bonus and becoming a shadow register the callback Trigger builds
 * from the transform. The trapper and trap master target hits register TriggerPos.
 */
using UnityEngine;

[System.Serializable]
public class SneakyFxInstance : FxInstance<CLogicVikingSneakyPiece>
{
  /// <summary>
  /// Stored by integer value, so member order must stay stable for saved assets.
  /// </summary>
  private enum ESneakyEvent
  {
    OnOpportunismBonus,
    OnBecomeShadow,
    OnTrapperTargetHit,
    OnTrapMasterTargetHit
  }
  
  [SerializeField]
  private ESneakyEvent _event;

  public override void Start(CLogicVikingSneakyPiece viking, Transform t)
  {
    switch (_event)
    {
    case ESneakyEvent.OnOpportunismBonus:
      viking.OnOpportunismBonus.Register(Trigger(t));
      break;

    case ESneakyEvent.OnBecomeShadow:
      viking.OnBecomeShadow.Register(Trigger(t));
      break;

    case ESneakyEvent.OnTrapperTargetHit:
      viking.OnTrapperTargetHit.Register(TriggerPos);
      break;

    case ESneakyEvent.OnTrapMasterTargetHit:
      viking.OnTrapMasterTargetHit.Register(TriggerPos);
      break;
    }
  }

  public override string ToString()
  {
    return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
  }
}
