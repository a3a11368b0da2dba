/*
 * Optional world position, where a null value means there is no position.
 */
using UnityEngine;

public interface ITransformPositionProvider
{
    Vector3? Position { get; }
}
