/*
 * Binds an effect to one of the moon snail's eight drain events: Drain and MissDrain, each for
 * Down, Up, Left and Right. Start maps the serialized _event one to one onto the piece event of
 * the same name and registers the handler that Trigger(t) builds from the view transform.
 */
using System;
using UnityEngine;

[Serializable]
public class MoonSnailFxInstance : FxInstance<LogicMoonSnailPiece>
{
    /// <summary>
    /// Unity stores enum fields by their numeric value, so reordering these entries changes which
    /// event existing assets select.
    /// </summary>
    enum ETankEvent
    {
        OnDrainDown,
        OnDrainUp,
        OnDrainLeft,
        OnDrainRight,
        OnMissDrainDown,
        OnMissDrainUp,
        OnMissDrainLeft,
        OnMissDrainRight,
    }

    [SerializeField]
    private ETankEvent _event;

    public override void Start(LogicMoonSnailPiece snail, Transform t)
    {
        // Each case registers a new handler from Trigger(t); a value outside the enum registers
        // nothing.
        switch (_event)
        {
            case ETankEvent.OnDrainDown:
                snail.OnDrainDown.Register(Trigger(t));
                break;
            case ETankEvent.OnDrainUp:
                snail.OnDrainUp.Register(Trigger(t));
                break;
            case ETankEvent.OnDrainLeft:
                snail.OnDrainLeft.Register(Trigger(t));
                break;
            case ETankEvent.OnDrainRight:
                snail.OnDrainRight.Register(Trigger(t));
                break;
            case ETankEvent.OnMissDrainDown:
                snail.OnMissDrainDown.Register(Trigger(t));
                break;
            case ETankEvent.OnMissDrainUp:
                snail.OnMissDrainUp.Register(Trigger(t));
                break;
            case ETankEvent.OnMissDrainLeft:
                snail.OnMissDrainLeft.Register(Trigger(t));
                break;
            case ETankEvent.OnMissDrainRight:
                snail.OnMissDrainRight.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
