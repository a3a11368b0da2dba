/*
 * Binds an effect to one viking hat event. Start reads the serialized _event and registers the
 * handler that Trigger(t) builds on the matching event under viking.Events.Hats.
 */
using System;
using UnityEngine;

[Serializable]
public class VikingHatFxInstance : FxInstance<LogicVikingPiece>
{
    enum EVikingHatEvent
    {
        AegirHerald,
        IronDevil,
        MasterChef,
    }

    [SerializeField]
    private EVikingHatEvent _event;

    public override void Start(LogicVikingPiece viking, UnityEngine.Transform t)
    {
        // Each hat value maps to the event of the same name; a value outside the enum registers
        // nothing.
        switch (_event)
        {
            case EVikingHatEvent.AegirHerald:
                viking.Events.Hats.AegirHerald.Register(Trigger(t));
                break;
            case EVikingHatEvent.IronDevil:
                viking.Events.Hats.IronDevil.Register(Trigger(t));
                break;
            case EVikingHatEvent.MasterChef:
                viking.Events.Hats.MasterChef.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[VikingHatFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
