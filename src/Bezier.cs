/*
 * A Bezier curve over a sequence of points, read again on every call, so a curve built over a live
 * list or over moving transforms follows them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bezier
{
    private IEnumerable<Vector3> _points;
    private List<Vector3> _work = new List<Vector3>();

    public Bezier(IEnumerable<Vector3> points)
    {
        _points = points;
    }

    public Vector3 GetPoint(float t)
    {
        t = Mathf.Clamp01(t);
        _work.Clear();
        _work.AddRange(_points);
        if (_work.Count == 0)
        {
            return Vector3.zero;
        }

        // De Casteljau: each pass blends neighbours at t, until one point is left.
        for (int count = _work.Count - 1; count > 0; count--)
        {
            for (int i = 0; i < count; i++)
            {
                _work[i] = Vector3.LerpUnclamped(_work[i], _work[i + 1], t);
            }
        }
        return _work[0];
    }

    public void OnDrawGizmos(bool drawControlPoints, int segments)
    {
        Vector3 previous = GetPoint(0f);
        for (int i = 1; i <= segments; i++)
        {
            Vector3 current = GetPoint(i / (float)segments);
            Gizmos.DrawLine(previous, current);
            previous = current;
        }

        if (drawControlPoints)
        {
            foreach (Vector3 point in _points)
            {
                Gizmos.DrawWireSphere(point, 0.025f);
            }
        }
    }
}
