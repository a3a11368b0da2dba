// Stand-in for NGUI's UITweener: advances a 0..1 factor over duration each Update, samples it and raises onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool m_started;
    private float m_delayLeft;
    private float m_factor;
    private float m_direction = 1f;

    private float amountPerDelta
    {
        get { return duration > 0f ? m_direction / duration : m_direction * 1000f; }
    }

    protected virtual void OnEnable()
    {
        m_started = false;
    }

    protected virtual void Update()
    {
        // Uses scaled game time, while NGUI tweens by default ignore the time scale and run on
        // real time.
        float delta = Time.deltaTime;
        if (!m_started)
        {
            m_started = true;
            m_delayLeft = delay;
        }
        if (m_delayLeft > 0f)
        {
            m_delayLeft -= delta;
            if (m_delayLeft > 0f)
            {
                return;
            }
            delta = -m_delayLeft;
            m_delayLeft = 0f;
        }

        m_factor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (m_factor > 1f || m_factor < 0f)
            {
                m_factor -= Mathf.Floor(m_factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (m_factor > 1f)
            {
                m_factor = 2f - m_factor;
                m_direction = -m_direction;
            }
            else if (m_factor < 0f)
            {
                m_factor = -m_factor;
                m_direction = -m_direction;
            }
            m_factor = Mathf.Clamp01(m_factor);
        }

        bool finished = style == Style.Once && (duration <= 0f || (m_direction > 0f ? m_factor >= 1f : m_factor <= 0f));
        if (finished)
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(m_factor, false);
        }
    }

    /// <summary>
    /// Passes the clamped factor straight to OnUpdate; NGUI's UITweener first shapes it by its
    /// easing method and animation curve.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void Reset()
    {
        m_started = false;
        m_factor = m_direction < 0f ? 1f : 0f;
        Sample(m_factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.m_started = false;
        comp.m_factor = 0f;
        comp.m_direction = 1f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
