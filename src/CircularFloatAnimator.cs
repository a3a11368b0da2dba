/*
 * A FloatAnimator on a circle: the range from minimum to maximum wraps around, as angles do, and
 * the desired value is always reached the short way.
 */
using System;
using UnityEngine;

[Serializable]
public class CircularFloatAnimator : FloatAnimator
{
    public CircularFloatAnimator(float min, float max, float acceleration, float deacceleration, float maximumSpeed)
        : base(min, max, acceleration, deacceleration, maximumSpeed)
    {
    }

    private float Range { get { return _max - _min; } }

    public override void Start(float value)
    {
        base.Start(Wrap(value));
    }

    public override void SetDesire(float desired)
    {
        // The desired value is kept within half a turn of the current one; Update wraps both back.
        float half = Range / 2f;
        float offset = Mathf.Repeat(desired - _value + half, Range) - half;
        base.SetDesire(_value + offset);
    }

    public override bool Update(float delta)
    {
        bool moving = base.Update(delta);
        float wrapped = Wrap(_value);
        if (wrapped != _value)
        {
            _desired += wrapped - _value;
            _value = wrapped;
        }
        return moving;
    }

    protected override float Constrain(float value)
    {
        return value;
    }

    private float Wrap(float value)
    {
        return _min + Mathf.Repeat(value - _min, Range);
    }
}
