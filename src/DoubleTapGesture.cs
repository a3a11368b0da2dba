/*
 * A second tap that keeps a reference to its first tap. Its own time minus FirstTap.Time gives the
 * gap, for example 1.30 - 1.05 = 0.25 seconds.
 */
using UnityEngine;

public class DoubleTapGesture:TapGesture
{
    public DoubleTapGesture(Vector2 pos, TapGesture first) : base(pos)
	{
        this.FirstTap = first;
	}

    public TapGesture FirstTap { get; private set; }
}
