/*
 * Serializable effect binding for the mechanic viking; Start registers the callback Trigger builds
 * from the transform on either the health care or the maintenance event.
 */
using UnityEngine;

[System.Serializable]
public class ValkyrieFxInstance : FxInstance<LogicVikingMechanicPiece>
{
  /// <summary>
  /// Stored by integer value; keep the member order stable.
  /// </summary>
  private enum EValkyrieEvent
  {
    OnHealthCare,
    OnMaintenance
  }

  [SerializeField]
  private EValkyrieEvent _event;

  public override void Start(LogicVikingMechanicPiece viking, Transform t)
  {
    switch (_event)
    {
    case EValkyrieEvent.OnHealthCare:
      viking.OnHealthCare.Register(Trigger(t));
      break;

    case EValkyrieEvent.OnMaintenance:
      viking.OnMaintenance.Register(Trigger(t));
      break;
    }
  }

  public override string ToString()
  {
    return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
  }
}
