/*
 * A Bezier curve over the world positions of a list of transforms.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TransformBezier : MonoBehaviour
{
    [SerializeField]
    private List<Transform> _points = new List<Transform>();

    /// <summary>
    /// Created from the positions at the first read of Curve, and that same object is reused
    /// afterwards.
    /// </summary>
    private Bezier _bezier;

    private Bezier Curve
    {
        get
        {
            if (_bezier == null)
            {
                _bezier = new Bezier(Positions);
            }
            return _bezier;
        }
    }

    private IEnumerable<Vector3> Positions
    {
        get
        {
            // Null entries are skipped, so an empty slot in the list shortens the point sequence
            // and causes no error.
            for (int i = 0; i < _points.Count; i++)
            {
                if (_points[i] != null)
                {
                    yield return _points[i].position;
                }
            }
        }
    }

    public Vector3 GetPoint(float t)
    {
        return Curve.GetPoint(t);
    }

    private void OnDrawGizmos()
    {
        // Drawing reads Curve, so drawing gizmos alone creates the cached curve.
        Curve.OnDrawGizmos(true, 20);
    }
}
