/*
 * Level modifiers: a Has flag, Fury and Vigor values, plus three modifier objects.
 */
using UnityEngine;

public interface IModifiersDefinition  {

    bool Has { get; }

    int Fury { get; }
    int Vigor { get; }

    IBlueBackpackModifier BlueBackpack { get; }
    IAnomalyModifier Anomaly { get; }
    IFogModifier Fog { get; }
}
