/*
 * Serializable effect binding for the sniper viking; Start registers the callback that Trigger
 * builds from the transform on either the bullseye or the hunter event, as chosen in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class SniperFxInstance : FxInstance<LogicVikingSniperPiece>
{
  private enum ESniperEvent
  {
    OnBullseye,
    OnHunter
  }
  
  [SerializeField]
  private ESniperEvent _event;

  public override void Start(LogicVikingSniperPiece viking, Transform t)
  {
    switch (_event)
    {
    case ESniperEvent.OnBullseye:
      viking.OnBullseye.Register(Trigger(t));
      break;

    case ESniperEvent.OnHunter:
      viking.OnHunter.Register(Trigger(t));
      break;
    }
  }
}
