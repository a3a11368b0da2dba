/*
 * Binds an effect to one viking trait event. Start reads the serialized _event and registers the
 * handler that Trigger(t) builds on the matching event under viking.Events.Traits.
 */
using System;
using UnityEngine;

[Serializable]
public class VikingTraitFxInstance : FxInstance<LogicVikingPiece>
{
    /// <summary>
    /// Unity stores these values by number, so reordering them changes which trait existing assets
    /// select.
    /// </summary>
    enum EVikingTraitEvent
    {
        Lucky,
        Violent,
        Vampire,
        Destined,
    }

    [SerializeField]
    private EVikingTraitEvent _event;

    public override void Start(LogicVikingPiece viking, UnityEngine.Transform t)
    {
        // Each trait maps to the event of the same name; a value outside the enum registers
        // nothing.
        switch (_event)
        {
            case EVikingTraitEvent.Lucky:
                viking.Events.Traits.Lucky.Register(Trigger(t));
                break;
            case EVikingTraitEvent.Violent:
                viking.Events.Traits.Violent.Register(Trigger(t));
                break;
            case EVikingTraitEvent.Vampire:
                viking.Events.Traits.Vampire.Register(Trigger(t));
                break;
            case EVikingTraitEvent.Destined:
                viking.Events.Traits.Destined.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[VikingTraitFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
