/*
 * Records a tap's position and the unscaled time it was created; both are fixed after
 * construction.
 */
using UnityEngine;

public class TapGesture
{
    public TapGesture(Vector2 pos)
	{
        this.Position = pos;
        this.Time = UnityEngine.Time.unscaledTime;
	}

    public Vector2 Position { get; private set; }

    public float Time { get; private set; }
}
