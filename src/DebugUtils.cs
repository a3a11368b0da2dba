/*
 * Draws debug shapes with Debug.DrawLine in the plane set by an up direction and a normal: an X
 * cross, and a circle of 24 segments.
 */
using UnityEngine;

public static class DebugUtils
{
    private const int K_CIRCLE_SEGMENTS = 24;

    public static void X(Vector3 center, Vector3 up, Vector3 normal, float size, Color color)
    {
        // right is perpendicular to both normal and up; if normal is parallel to up, right is zero
        // and the shape collapses onto the up axis.
        Vector3 right = Vector3.Cross(normal, up).normalized;
        Vector3 upward = up.normalized;
        // up and right are unit length and perpendicular, so each half-arm points at 45° to up and
        // reaches size·√2 from the center.
        Vector3 a = (upward + right) * size;
        Vector3 b = (upward - right) * size;
        Debug.DrawLine(center - a, center + a, color);
        Debug.DrawLine(center - b, center + b, color);
    }

    /// <summary>
    /// With showUp, a radius toward "up" marks how the circle is turned.
    /// </summary>
    public static void Circle(Vector3 center, Vector3 up, Vector3 normal, float radius, Color color, bool showUp = true)
    {
        Vector3 right = Vector3.Cross(normal, up).normalized;
        Vector3 upward = up.normalized;
        // The circle starts at angle 0, the up point, and step i = 24 returns to it, closing the
        // circle in 15° steps.
        Vector3 previous = center + upward * radius;
        for (int i = 1; i <= K_CIRCLE_SEGMENTS; i++)
        {
            float angle = i * 2f * Mathf.PI / K_CIRCLE_SEGMENTS;
            Vector3 current = center + (upward * Mathf.Cos(angle) + right * Mathf.Sin(angle)) * radius;
            Debug.DrawLine(previous, current, color);
            previous = current;
        }
        if (showUp)
        {
            Debug.DrawLine(center, center + upward * radius, color);
        }
    }
}
