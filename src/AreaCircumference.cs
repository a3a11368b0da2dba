/*
 * Picks random points in a ring on the object's forward/right plane, between _min and _max from
 * its position.
 */
using UnityEngine;

public class AreaCircumference : AreaManager {
    [SerializeField]
    private float _min = 100, _max = 200;

    /// <summary>
    /// Ring area: with 100 and 200 it is π·40000 − π·10000 ≈ 94248.
    /// </summary>
    public override float Area => Mathf.PI * _max * _max - Mathf.PI * _min * _min;

    public override Vector3 RandomPosition() {
        // Random angle, in radians, used for the cos/sin directions.
        float umbraRandom = K10Random.Value * 2 * Mathf.PI;
        float dist = _min + K10Random.Value * (_max - _min);
        Transform t = this.transform;
        Vector3 position = t.position, forward = t.forward, right = t.right;
        position += forward * dist * Mathf.Cos(umbraRandom) + right * dist * Mathf.Sin(umbraRandom);
        return t.position + (t.forward * dist * Mathf.Cos(umbraRandom)) + (t.right * dist * Mathf.Sin(umbraRandom));
    }

    public override bool IsInsideProjection(Vector3 position) {
        return false;
    }
}
