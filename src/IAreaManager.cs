/*
 * A region with a size, random position picking and a projection containment test.
 */
using UnityEngine;

public interface IAreaManager {
    float Area { get; }
    Vector3 RandomPosition();
    bool IsInsideProjection(Vector3 position);
}
