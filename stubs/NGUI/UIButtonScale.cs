// Stand-in for NGUI's UIButtonScale: scales its target up while pressed, through TweenScale.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    private Vector3 m_scale;
    private bool m_started;

    void Start()
    {
        if (!m_started)
        {
            m_started = true;
            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }
            m_scale = tweenTarget.localScale;
        }
    }

    /// <summary>
    /// Goes to the pressed scale or back to the starting scale; NGUI's UIButtonScale also scales on
    /// hover.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Start();
            TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(m_scale, pressed) : m_scale);
        }
    }
}
