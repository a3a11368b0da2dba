/*
 * Animates a colour channel by channel, each channel a FloatAnimator over 0..1.
 */
using UnityEngine;

/// <summary>
/// SetColor and SetAlpha only set targets and ask the updater to call Update, which steps all four
/// channels and reports any change through OnColorUpdate.
/// </summary>
public class ColorAnimator : IUpdatableOnDemand
{
    /// <summary>
    /// When this is null no update is requested, and Update must be driven by other code.
    /// </summary>
    private IUpdaterOnDemand _updater;
    private FloatAnimator _r;
    private FloatAnimator _g;
    private FloatAnimator _b;
    private FloatAnimator _a;

    private CEventSlot<Color> _onColorUpdate = new CEventSlot<Color>();

    public ColorAnimator(IUpdaterOnDemand updater, float acceleration, float deacceleration, float maximumSpeed)
    {
        _updater = updater;
        _r = new FloatAnimator(0f, 1f, acceleration, deacceleration, maximumSpeed);
        _g = new FloatAnimator(0f, 1f, acceleration, deacceleration, maximumSpeed);
        _b = new FloatAnimator(0f, 1f, acceleration, deacceleration, maximumSpeed);
        _a = new FloatAnimator(0f, 1f, acceleration, deacceleration, maximumSpeed);
    }

    public IEventRegister<Color> OnColorUpdate { get { return _onColorUpdate; } }

    public Color Current { get { return new Color(_r.Value, _g.Value, _b.Value, _a.Value); } }

    public Color Desired { get { return new Color(_r.DesiredValue, _g.DesiredValue, _b.DesiredValue, _a.DesiredValue); } }

    public void Start(Color color)
    {
        _r.Start(color.r);
        _g.Start(color.g);
        _b.Start(color.b);
        _a.Start(color.a);
        // Start sets the value directly, so listeners get the starting colour at once without
        // waiting for an update.
        _onColorUpdate.Trigger(Current);
    }

    public void SetColor(Color color)
    {
        // Alpha's target is left unchanged here; only SetAlpha moves it.
        _r.SetDesire(color.r);
        _g.SetDesire(color.g);
        _b.SetDesire(color.b);
        RequestUpdate();
    }

    public void SetAlpha(float alpha)
    {
        _a.SetDesire(alpha);
        RequestUpdate();
    }

    public bool Update(float delta)
    {
        Color before = Current;
        // Each call comes before the || so short-circuiting never skips a channel's update.
        bool moving = _r.Update(delta);
        moving = _g.Update(delta) || moving;
        moving = _b.Update(delta) || moving;
        moving = _a.Update(delta) || moving;
        Color after = Current;
        // Listeners hear only about frames in which at least one channel actually changed.
        if (after != before)
        {
            _onColorUpdate.Trigger(after);
        }
        // A listener may have set a new target meanwhile.
        return moving || Current != Desired;
    }

    private void RequestUpdate()
    {
        if (_updater != null)
        {
            _updater.RequestUpdate(this);
        }
    }
}
