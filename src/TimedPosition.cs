/*
 * Pairs a screen position with the unscaled time at which it was created, so pausing or slowing
 * time has no effect on the stamp.
 */
using UnityEngine;

public class TimedPosition
{
	public TimedPosition (Vector2 pos)
	{
        this.Position = pos;
        // The full UnityEngine.Time name is needed here because the class's own Time property
        // hides it.
        this.Time = UnityEngine.Time.unscaledTime;
	}

    public Vector2 Position { get; private set; }

    public float Time { get; private set; }
}
