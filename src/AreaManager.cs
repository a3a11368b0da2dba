/*
 * Base for spawn areas that report their size and random points inside.
 */
using UnityEngine;

public abstract class AreaManager : MonoBehaviour, IAreaManager
{
    public abstract float Area { get; }

    public abstract Vector3 RandomPosition();

    public abstract bool IsInsideProjection(Vector3 position);
}
