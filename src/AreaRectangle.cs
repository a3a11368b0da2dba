/*
 * Picks random points on a rectangle centred on the object, with _size scaled by its lossy x and z
 * scale.
 */
using UnityEngine;

public class AreaRectangle : AreaManager
{
    [SerializeField]
    private Vector2 _size = Vector2.one;

    public override float Area {
        get {
            Transform t = this.transform;
            Vector3 scale = t.lossyScale;
            // The y scale is ignored. For size (2, 3) and scale (1, 1, 2), the area is 3·2·2·1 =
            // 12.
            return _size.y * scale.z * _size.x * scale.x;
        }
    }
    public override Vector3 RandomPosition() {
        Transform t = this.transform;
        Vector3 position = t.position, forward = t.forward, right = t.right, lossyScale = t.lossyScale;
        Vector3 vectorForward = forward * _size.y * lossyScale.z * 0.5f;
        Vector3 vectorRight = right * _size.x * lossyScale.x * 0.5f;
        // Value·2−1 gives a signed factor, so the point can fall on either side of the centre
        // along each half-extent vector.
        position += (K10Random.Value * 2 - 1) * vectorForward + (K10Random.Value * 2 - 1) * vectorRight;
        return position;
    }
    public override bool IsInsideProjection(Vector3 position) {
        return false;
    }
}
