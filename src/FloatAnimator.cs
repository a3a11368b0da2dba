/*
 * Moves a float toward a desired value as a body moves toward a mark: it speeds up by the
 * acceleration up to the maximum speed, and slows down by the deacceleration early enough to stop
 * on the mark. Steps are taken by Update, called by the owner or by the Updater.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatAnimator : IUpdatableOnDemand
{
    [SerializeField]
    protected float _min = float.MinValue;
    [SerializeField]
    protected float _max = float.MaxValue;
    [SerializeField]
    protected float _acceleration = 1f;
    [SerializeField]
    protected float _deacceleration = 1f;
    [SerializeField]
    protected float _maximumSpeed = 1f;

    protected float _value;
    protected float _desired;
    protected float _speed;

    private IUpdaterOnDemand _updater;
    private CEventSlot<float> _onValueUpdate = new CEventSlot<float>();

    /// <summary>
    /// For the serializer, which fills the fields itself.
    /// </summary>
    protected FloatAnimator()
    {
    }

    public FloatAnimator(float initial)
    {
        _value = initial;
        _desired = initial;
    }

    public FloatAnimator(float min, float max, float acceleration, float deacceleration, float maximumSpeed)
    {
        _min = min;
        _max = max;
        _acceleration = acceleration;
        _deacceleration = deacceleration;
        _maximumSpeed = maximumSpeed;
        _value = Constrain(0f);
        _desired = _value;
    }

    public FloatAnimator(IUpdaterOnDemand updater, float min, float max, float acceleration, float deacceleration, float maximumSpeed)
        : this(min, max, acceleration, deacceleration, maximumSpeed)
    {
        _updater = updater;
    }

    public IUpdaterOnDemand Updater
    {
        set
        {
            _updater = value;
            RequestUpdate();
        }
    }

    public IEventRegister<float> OnValueUpdate { get { return _onValueUpdate; } }

    public float Value { get { return _value; } }

    public float DesiredValue
    {
        get { return _desired; }
        set { SetDesire(value); }
    }

    public void SetAcceleration(float acceleration)
    {
        _acceleration = acceleration;
    }

    public void SetDeacceleration(float deacceleration)
    {
        _deacceleration = deacceleration;
    }

    public virtual void Start(float value)
    {
        _value = Constrain(value);
        _desired = _value;
        _speed = 0f;
        _onValueUpdate.Trigger(_value);
    }

    public virtual void SetDesire(float desired)
    {
        _desired = Constrain(desired);
        RequestUpdate();
    }

    /// <summary>
    /// Returns false once the value rests on the desired one.
    /// </summary>
    public virtual bool Update(float delta)
    {
        if (_value == _desired && _speed == 0f)
        {
            return false;
        }

        float diff = _desired - _value;
        float direction = Mathf.Sign(diff);
        // The fastest speed that still lets the value stop on the mark.
        float stopSpeed = Mathf.Sqrt(2f * _deacceleration * Mathf.Abs(diff));
        float targetSpeed = direction * Mathf.Min(_maximumSpeed, stopSpeed);
        bool speedingUp = Mathf.Sign(_speed) == direction && Mathf.Abs(targetSpeed) > Mathf.Abs(_speed);
        float rate = speedingUp || _speed == 0f ? _acceleration : _deacceleration;
        _speed = Mathf.MoveTowards(_speed, targetSpeed, rate * delta);

        float next = _value + _speed * delta;
        if (Mathf.Sign(_desired - next) != direction || next == _desired)
        {
            next = _desired;
            _speed = 0f;
        }

        float constrained = Constrain(next);
        if (constrained != next)
        {
            _speed = 0f;
        }

        bool changed = constrained != _value;
        _value = constrained;
        if (changed)
        {
            _onValueUpdate.Trigger(_value);
        }

        return _value != _desired || _speed != 0f;
    }

    /// <summary>
    /// Over t in 0..1; a higher power bends the curve more, 0 gives the straight line.
    /// </summary>
    public static float EasyInEasyOut(float t, float power)
    {
        t = Mathf.Clamp01(t);
        float exponent = 1f + power;
        if (t < 0.5f)
        {
            return 0.5f * Mathf.Pow(2f * t, exponent);
        }
        return 1f - 0.5f * Mathf.Pow(2f * (1f - t), exponent);
    }

    protected virtual float Constrain(float value)
    {
        return Mathf.Clamp(value, _min, _max);
    }

    protected void RequestUpdate()
    {
        if (_updater != null)
        {
            _updater.RequestUpdate(this);
        }
    }
}
