/*
 * Plays the splash screens as a state machine stepped once per frame in Update, always working on
 * m_screens[0]. CHANGE removes that screen, so the list shrinks until it is empty and END hands
 * over through Finish. The single m_timeCounter is shared by all timed states and reset to zero on
 * every change of state. The static _show flag outlives this object, so after the first Finish a
 * later Start skips the screens, opens the menu at once and only spawns the GUI/Fade object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashScreenController : MonoBehaviour
{
    private enum State
    {
        DELAY,
        START_NEW,
        FADE_IN,
        ON_SCREEN,
        FADE_OUT,
        CHANGE,
        END
    }

    [SerializeField]
    private API _api;

    [SerializeField]
    private MenuStateMachine _menu;

    [SerializeField]
    private SpriteRenderer _bkg;

    public float m_delayBeforeSplash;
    public KeyCode[] m_interruptKeys;
    public bool m_interruptOnMouseClick;
    public List<ScreenInfo> m_screens;

    private State m_state;
    private float m_timeCounter;
    private SplashScreenInstance m_current;
    /// <summary>
    /// Static, so it survives Destroy in Finish; once Finish sets it false, every later Start in
    /// the same run takes the skip path.
    /// </summary>
    private static bool _show = true;

    private void Awake()
    {
        APIs.Init(_api);
    }

    private void Start()
    {
        if (!_show)
        {
            Finish();
            var spriteColorAlphaControl = Utils.InstantiateFromResources<GameObject>("GUI/Fade", transform.position, Quaternion.identity).GetComponent<SpriteColorAlphaControl>();
            spriteColorAlphaControl.StartValue(1);
            spriteColorAlphaControl.Set(0);
            return;
        }

        m_timeCounter = 0;
        // With an empty list the state goes straight to END, so the first Update calls Finish.
        if (m_screens.Count > 0)
        {
            m_state = State.DELAY;
        }
        else
        {
            Debug.LogWarning("There were no screens on the Screens field. Setup a screen before running.");
            m_state = State.END;
        }
    }

    private void Finish()
    {
        _show = false;
        _menu.gameObject.SetActive(true);
        Destroy(gameObject);
    }

    private void Update()
    {
        // Checked before the switch so a press overrides any state; CHANGE then drops the current
        // screen, or the first one unshown if it arrives during DELAY.
        if (KeyHit(m_interruptKeys))
        {
            m_state = State.CHANGE;
            return;
        }

        switch (m_state)
        {
            case State.DELAY:
                m_timeCounter += Time.deltaTime;

                if (m_screens.Count > 0)
                {
                    _bkg.color = m_screens[0]._inColor;
                }

                if (m_timeCounter >= m_delayBeforeSplash)
                {
                    m_timeCounter = 0;
                    m_state = State.START_NEW;
                }
                break;

            case State.START_NEW:
                // Index 0 is always the next screen, because CHANGE removes each finished one.
                m_current = Instantiate(m_screens[0].m_prefab).GetComponent<SplashScreenInstance>();
                m_current.SetColor(0);
                BackgroundManager.Request(m_screens[0]._backgroundId);

                m_timeCounter = 0;
                m_state = State.FADE_IN;
                break;

            case State.FADE_IN:
                m_timeCounter += Time.deltaTime;

                // Clamp01 caps the value at 1 when the counter overshoots. For example, with
                // m_fadeInTime 0.5 and a counter of 0.25, a is 0.5: the screen is half opaque and
                // the backdrop is halfway from _inColor to _backgroundColor.
                var a = Mathf.Clamp01(m_timeCounter / m_screens[0].m_fadeInTime);
                _bkg.color = Color.Lerp(m_screens[0]._inColor, m_screens[0]._backgroundColor, a);
                m_current.SetColor(a);

                if (m_timeCounter >= m_screens[0].m_fadeInTime)
                {
                    m_timeCounter = 0;
                    m_state = State.ON_SCREEN;
                }
                break;

            case State.ON_SCREEN:
                m_timeCounter += Time.deltaTime;
                if (m_timeCounter >= m_screens[0].m_OnScreenTime)
                {
                    m_timeCounter = 0;
                    m_state = State.FADE_OUT;
                }
                break;

            case State.FADE_OUT:
                m_timeCounter += Time.deltaTime;

                // Alpha runs from 1 down to 0, so the backdrop moves from _backgroundColor toward
                // _outColor. With m_fadeOutTime 2 and a counter of 0.5, alpha is 0.75.
                var alpha = Mathf.Clamp01(1.0f - m_timeCounter / m_screens[0].m_fadeOutTime);
                _bkg.color = Color.Lerp(m_screens[0]._outColor, m_screens[0]._backgroundColor, alpha);
                m_current.SetColor(alpha);

                if (m_timeCounter >= m_screens[0].m_fadeOutTime)
                {
                    m_timeCounter = 0;
                    m_state = State.CHANGE;
                }
                break;

            case State.CHANGE:
                // Removing the screen here is what advances the sequence; the guard keeps RemoveAt
                // off an empty list.
                if (m_screens.Count > 0)
                {
                    BackgroundManager.RemoveRequest(m_screens[0]._backgroundId);
                    m_screens.RemoveAt(0);
                }

                // m_current is null when no screen has started yet, as with an interrupt during
                // DELAY.
                if (m_current != null)
                {
                    m_current.Kill();
                }

                if (m_screens.Count == 0)
                {
                    m_state = State.END;
                }
                else
                {
                    m_state = State.START_NEW;
                }
                break;

            case State.END:
                GUI.color = Color.white;
                Finish();
                break;
        }
    }

    /// <summary>
    /// Returns true as soon as any listed key goes down this frame; mouse buttons 0 to 2 count only
    /// when m_interruptOnMouseClick is set.
    /// </summary>
    private bool KeyHit(KeyCode[] keys)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (Input.GetKeyDown(keys[i]))
            {
                return true;
            }
        }

        if (m_interruptOnMouseClick)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Input.GetMouseButtonDown(i))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
