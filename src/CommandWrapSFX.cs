/*
 * Base of the flowchart commands that play a sound. A null _transform leaves the choice of anchor
 * to the command.
 */
using UnityEngine;

public abstract class CommandWrapSFX : Fungus.Command
{
    [Tooltip("Transform to anchor sound")]
    public Transform _transform;

    [Tooltip("Volume")]
    [Range(0, 1)]
    public float _volume = 1f;

    [Tooltip("Pitch")]
    [Range(0, 3)]
    public float _pitch = 1f;
}
