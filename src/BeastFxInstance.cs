/*
 * Binds one inspector-chosen effect to one event of a beast snail's logic piece. Start reads the
 * serialized _event and registers a handler from the base class on the matching piece event.
 */
using System;
using UnityEngine;

[Serializable]
public class BeastFxInstance : FxInstance<LogicBeastSnailPiece>
{
    enum EBeastEvent
    {
        OnTargetHit,
        OnEscape,
        OnLaneAttack,
        OnTellBegin,
        OnTellEnd,
        OnRealDeath,
    }

    [SerializeField]
    private EBeastEvent _event;

    public override void Start(LogicBeastSnailPiece snail, Transform t)
    {
        switch (_event)
        {
            case EBeastEvent.OnTargetHit:
                // This case is the only one that registers TriggerPos directly, without the view
                // transform; every other case registers the handler that Trigger(t) builds from
                // the transform.
                snail.OnTargetHit.Register(TriggerPos);
                break;
            case EBeastEvent.OnEscape:
                snail.OnEscape.Register(Trigger(t));
                break;
            // OnLaneAttack subscribes to the piece's OnAttack event; the names differ.
            case EBeastEvent.OnLaneAttack:
                snail.OnAttack.Register(Trigger(t));
                break;
            case EBeastEvent.OnTellBegin:
                snail.OnTellBegin.Register(Trigger(t));
                break;
            case EBeastEvent.OnTellEnd:
                snail.OnTellEnd.Register(Trigger(t));
                break;
            case EBeastEvent.OnRealDeath:
                snail.OnRealDeath.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[BeastSnailFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
