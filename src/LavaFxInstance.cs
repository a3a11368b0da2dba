/*
 * Hooks an effect onto a lava snail's OnTargetHit event by registering the base class's TriggerPos
 * handler, which takes no transform; the enum has only this one case.
 */
using System;
using UnityEngine;

[Serializable]
public class LavaFxInstance : FxInstance<LogicBaseLavaSnailPiece>
{
    enum ELavaEvent
    {
        OnTagertHit=0,
    }

    [SerializeField]
    private ELavaEvent _event;

    public override void Start(LogicBaseLavaSnailPiece snail, Transform t)
    {
        switch (_event)
        {
            case ELavaEvent.OnTagertHit:
                snail.OnTargetHit.Register(TriggerPos);
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
