/*
 * Draws a Bezier path as a LineRenderer polyline each frame, sampling pathNodes evenly spaced
 * points and scaling the width by world scale.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode also runs LateUpdate in the editor, so the line follows edits outside play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class WorldMapPathController : MonoBehaviour {

    [SerializeField] TransformBezier bezierPath;
    [SerializeField] private int pathNodes = 10;
    [SerializeField] private float scaleStartMod = 1, scaleEndMod = 1;

    LineRenderer Line { get { return GetComponent<LineRenderer>(); } }

    void LateUpdate() {
        LineRenderer line = Line;
        if (line != null && bezierPath != null) {
            line.SetVertexCount(pathNodes);
            float localScale = transform.lossyScale.magnitude;

            line.SetWidth(localScale * scaleStartMod, localScale * scaleEndMod);

            for (int i = 0; i < pathNodes; i++) {
                // i / (pathNodes - 1) spreads samples from 0 to 1 inclusive; with 10 nodes the
                // parameters are 0, 1/9, 2/9 and so on up to 1.
                line.SetPosition(i, bezierPath.GetPoint((i + 0.0f) / (pathNodes - 1)  ));
            }
        }
    }

}
