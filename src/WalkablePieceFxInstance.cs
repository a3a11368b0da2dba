/*
 * Hooks an effect onto a walkable piece's OnWalkStep event by registering the handler that
 * Trigger(t) builds from the view transform; the enum has this single case.
 */
using System;
using UnityEngine;

[Serializable]
public class WalkablePieceFxInstance : FxInstance<IWalkablePiece>
{
    enum EWalkEvent
    {
        OnWalkStep,
    }

    [SerializeField]
    private EWalkEvent _event;

    public override void Start(IWalkablePiece walkPiece, UnityEngine.Transform t)
    {
        switch (_event)
        {
            case EWalkEvent.OnWalkStep:
                walkPiece.OnWalkStep.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
