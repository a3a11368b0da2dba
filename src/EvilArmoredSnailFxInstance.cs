/*
 * Attaches an effect to the armored evil snail's tell phase. Start registers the handler that
 * Trigger(t) builds on TellBegin or TellEnd, whichever the serialized _event selects.
 */
using System;
using UnityEngine;

[Serializable]
public class EvilArmoredSnailFxInstance : FxInstance<LogicArmoredEvilSnailPiece>
{
    enum EEvilArmoredEvent
    {
        TellBegin,
        TellEnd,
    }

    [SerializeField]
    private EEvilArmoredEvent _event;

    public override void Start(LogicArmoredEvilSnailPiece snail, Transform t)
    {
        // Only these two values have cases; any other stored value registers nothing.
        switch (_event)
        {
            case EEvilArmoredEvent.TellBegin:
                snail.TellBegin.Register(Trigger(t));
                break;
            case EEvilArmoredEvent.TellEnd:
                snail.TellEnd.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[EvilArmoredSnailFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
