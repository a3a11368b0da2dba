/*
 * Shows a dialog sequence in a speech balloon. SetDialogSequence starts the Present coroutine,
 * which for each line types the localized text character by character, pauses at periods, plays
 * any voice-over, waits for the display time or a skip, then fades the text out before the next
 * line. Skip only sets a flag that the coroutine polls every frame. Every frame, Update mirrors
 * the balloon according to its world position and eases the sliced sprite's size toward the text
 * bounds plus margins. Destroying the object fires the OnDestroyEvent slot.
 */
using System.Collections;
using GALLAVEL.Localization;
using UnityEngine;

[ExecuteInEditMode]
public class DialogBallonController : MonoBehaviour, ILocalizable
{
    /// <summary>
    /// Set by Skip and cleared by the coroutine once used; it is also cleared at the start of each
    /// line, so a press during the fade does not skip the next line.
    /// </summary>
    private bool _skipped;
    /// <summary>
    /// False while a line is being typed and true once it is fully shown, so Relocalize only caps
    /// maxChars to the current text length between lines.
    /// </summary>
    private bool _localizable;
    private bool _isDestroying;
    /// <summary>
    /// True once the last line of the sequence is fully typed; Skip reports it so callers know a
    /// skip will close the balloon.
    /// </summary>
    private bool _canDestroy;
    private static readonly Color CLEAR_WHITE = new Color(1f, 1f,1f,0f);

    void ILocalizable.Relocalize()
    {
        if (_localizable)
        {
            m_text.maxChars = m_text.text.Length;
        }
    }

    public bool IsDying { get { return _isDestroying; }}

    private Animator Anim { get { return GetComponent<Animator>(); } }

    /// <summary>
    /// Eased balloon width and height; UpdateBallonSize sets a new target every frame, and Awake
    /// seeds them from the sprite's current dimensions.
    /// </summary>
    private FloatAnimator _width = new FloatAnimator( 0f,float.MaxValue, 20000f,20000f, 20000f);
    private FloatAnimator _height = new FloatAnimator(0f, float.MaxValue, 10000f, 10000f, 10000f);

    [SerializeField] private tk2dTextMesh m_text;
    [SerializeField] private Transform m_ballon;
    /// <summary>
    /// The sprite border size in texture pixels is divided by _testScale, and the text bounds are
    /// multiplied by _testScale2, so both are compared in the same units.
    /// </summary>
    [SerializeField] private float _testScale = 10f;
    [SerializeField] private float _testScale2 = 180f;
    [SerializeField] private float _textureWidth = 439f;
    [SerializeField] private float _textureHeight = 261f;
    [SerializeField] private tk2dSlicedSprite _proceduralSprite;
    [SerializeField]private float _xMargin;
    [SerializeField]private float _yMargin;

    [SerializeField] private XpGrowSFX _typeSFX;

    void Awake()
    {
        if (_proceduralSprite == null)
        {
            _proceduralSprite = GetComponentInChildren<tk2dSlicedSprite>();
        }
        if (_proceduralSprite == null)
        {
            return;
        }
        Vector2 dim = _proceduralSprite.dimensions;
        _width.Start(dim.x);
        _height.Start(dim.y);
    }

    private CEventSlot _onDestroy = new CEventSlot();
    void OnDestroy()
    {
        _onDestroy.Trigger();

    }

    public IEventRegister OnDestroyEvent { get { return _onDestroy; } }

    private IDialogSequence _sequence;

    /// <summary>
    /// If the sequence is null or empty, or a sequence is already showing, the body is skipped and
    /// the balloon is destroyed at once, so a second SetDialogSequence call ends the balloon.
    /// </summary>
    private IEnumerator Present(IDialogSequence sequence)
    {
        if (sequence != null && _sequence == null && sequence.Count > 0)
        {

            _sequence = sequence;
            UpdaterOnDemand updater = new UpdaterOnDemand(this);

            ColorAnimator color = new ColorAnimator(updater, 100f, 100f, 100f);
            color.OnColorUpdate.Register(c => { m_text.color = c; });
          
            IDialogActor actor = sequence.Actor.RequestInstance();

            actor.Apear();
            //wait for apearance animation
            if (actor.BallonDelay > 0f)
            {
                yield return new WaitForSeconds(actor.BallonDelay);
            }


            // Added only after the actor's appearance delay, with the actor as its position
            // source.
            PositionCalculator posCalculator = gameObject.AddComponent<PositionCalculator>();
            posCalculator.PositionProvider = actor;

            Anim.SetBool("IsActive", true);
            
            for (int id = 0; id < sequence.Count;id++)
            {
                _skipped = false;

                color.Start(Color.white);
                color.SetAlpha(1f);

                IDialogLine currentDialog = sequence[id];

                m_text.SetLocalizedText(currentDialog.TextCode);


                float charCount = 0f;
                int lastCharCount = 0;
                string line = RosettaStone.Interpret(currentDialog.TextCode);


                // The whole line is committed from the start, with the marker before the part not
                // yet typed. The text bounds, and so the balloon size, cover the full line while
                // it types.
                m_text.text = "^c0000" + line;
                m_text.Commit();

                _typeSFX.Update(0, transform.position);

                // Waits 0.4 s before the first line and 0.1 s before later ones.
                yield return new WaitForSeconds(id == 0 ? 0.4f : 0.1f);
                _localizable = false;
                IVoiceOver vo = VoiceOver.GetDialog(currentDialog.TextCode);
                if (vo != null)
                {
                    vo.Play();
                }
                actor.NotifyNewLine(vo != null);

                // Untimed lines wait only for a skip. Timed lines stay at least as long as their
                // voice-over: ExhibitionTime 3 with a 4.5 s clip gives 4.5. accTime starts before
                // typing, so typing time counts toward it.
                float time = (currentDialog.IsTimed) ? currentDialog.ExhibitionTime : float.MaxValue;
                if (currentDialog.IsTimed && vo != null)
                {
                    time = Mathf.Max(time, vo.Seconds);
                }
                float accTime = 0f;
                actor.SetTalking(true);
                while ((int)charCount < line.Length)
                {
                    _typeSFX.Update(1f, transform.position);
                    yield return null;
                    accTime += Time.deltaTime;
                    if (_skipped)
                    {
                        charCount = line.Length;
                        _skipped = false;
                    }
                    else
                    {
                        int initialCount = (int)charCount;

                        // At 30 chars per second and a 0.05 s frame, 1.5 characters are added.
                        // endCount is capped at Length - 1 so the period scan below never indexes
                        // past the string.
                        charCount += currentDialog.CharsPerSecond * Time.deltaTime;
                        int endCount = Mathf.Min((int)charCount, line.Length -1);
                        //NotifyGlyph every new glypy read
                        if (endCount > initialCount)
                        {
                            actor.NotifyGlyph();
                        }
                        //Periodo
                        for (int i = initialCount + 1; i <= endCount; i++)
                        {
                            // The first period among the newly typed characters snaps the count to
                            // just after it and holds for PeriodDelay seconds, during which a skip
                            // can still finish the line. The break keeps later characters of this
                            // frame hidden.
                            if (line[i] == '.')
                            {
                                charCount = i+1;
                                float initialStopTime = accTime;
                                while ((accTime - initialStopTime) < currentDialog.PeriodDelay)
                                {
                                    yield return null;
                                    accTime += Time.deltaTime;
                                    if (_skipped)
                                    {
                                        charCount = line.Length;
                                        _skipped = false;
                                    }
                                    _typeSFX.Update(0, transform.position);
                                }
                                break;
                            }

                        }
                    }

                    // Redraws only when the whole-character count changes. The finished line is
                    // drawn without the marker after the loop.
                    if (lastCharCount != (int)charCount && (int)charCount < line.Length)
                    {
                        lastCharCount = (int)charCount;
                        m_text.text = line.Substring(0, lastCharCount) + "^c0000" + line.Substring(lastCharCount, line.Length - lastCharCount);
                        m_text.Commit();
                    }
                }
                m_text.text =  line;
                m_text.Commit();
                actor.SetTalking(false);
                _localizable = true;
                _canDestroy = id + 1 >= sequence.Count;
                // Waits for the display time or a skip; an untimed line waits here until Skip is
                // called.
                while (!_skipped && accTime < time)
                {
                    yield return null;
                    accTime += Time.deltaTime;
                }
                // A skip during the wait also cuts the voice-over short.
                if (_skipped && vo != null)
                {
                    vo.Kill();
                }


                // Fades the text out, and the loop waits until alpha reaches zero; the Pop trigger
                // fires only between lines, not after the last.
                color.SetAlpha(0f);
                //WAIT UNTIL ANIMATION
                if(id + 1 < sequence.Count)
                    Anim.SetTrigger("Pop");
                while (color.Current.a > 0f)
                {
                    yield return null;
                    accTime += Time.deltaTime;
                }
            }
            // From here IsDying is true and Skip always returns true.
            _isDestroying = true;
            Anim.SetBool("IsActive", false);
            
            actor.Kill();

            // Waits until the Animator's base layer enters the "Out" state before the object is
            // destroyed.
            while (!Anim.GetCurrentAnimatorStateInfo(0).IsName("Out"))
            {
                yield return null;
            }
        }

        Destroy(gameObject);
    }

    void UpdateOrientation()
    {
        // Mirrors the balloon horizontally when x is above 0 and vertically when y is above 0.35.
        Vector3 scale = m_ballon.transform.localScale;
        scale.x = Mathf.Abs(scale.x)*(transform.position.x > 0 ? -1 : 1);
        scale.y = Mathf.Abs(scale.y)*(transform.position.y > .35f ? -1 : 1);
        m_ballon.transform.localScale = scale;

        scale = m_text.transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (transform.position.x > 0 ? -1 : 1);
        scale.y = Mathf.Abs(scale.y) * (transform.position.y > .35f ? -1 : 1);

        MeshAnchor ma = m_text.GetComponent<MeshAnchor>();
        // Moves the text anchor down by 0.05 when the balloon is above y 0.35, and up by 0.05
        // otherwise.
        ma.SetOffsetY(transform.position.y > .35f ? -.05f : .05f);
    }

    void UpdateBallonSize()
    {
        if(_proceduralSprite == null){
            _proceduralSprite = GetComponentInChildren<tk2dSlicedSprite>();
        }

        if(_proceduralSprite == null){
            return;
        }

        if (m_text == null)
        {
            m_text = GetComponentInChildren<tk2dTextMesh>();
        }

        if (m_text == null)
        {
            return;
        }

        // Example: a border sum of 0.2 times a texture width of 439 gives 87.8, and 87.8 / 10
        // gives 8.78. A text width of 0.5 with no margin, times 180, gives 90. The larger value,
        // 90, is divided by the on-screen scale to become the target width.
        float requiredWidth = _proceduralSprite.borderLeft + _proceduralSprite.borderRight;
        float requiredHeight = _proceduralSprite.borderBottom + _proceduralSprite.borderTop;

        requiredWidth *= _textureWidth;
        requiredHeight *= _textureHeight;

        float onScreenScaleX = _proceduralSprite.scale.x * _proceduralSprite.transform.localScale.x;
        float onScreenScaleY = _proceduralSprite.scale.y * _proceduralSprite.transform.localScale.y;
        Bounds bounds = m_text.GetComponent<Renderer>().bounds;
        Vector3 textSize = m_text.transform.lossyScale;
        float targetX = bounds.size.x + _xMargin*onScreenScaleX;
        float targetY = bounds.size.y + _yMargin*onScreenScaleY;

        targetX *= _testScale2;
        targetY *= _testScale2;
       

        requiredWidth /= _testScale;
        requiredHeight /= _testScale;

        requiredWidth = Mathf.Max(requiredWidth, targetX);
        requiredHeight = Mathf.Max(requiredHeight, targetY);
        requiredWidth /= onScreenScaleX;
        requiredHeight /= onScreenScaleY;
        
        _width.SetDesire(requiredWidth);
        _height.SetDesire(requiredHeight);

        // The size moves toward the target over time rather than jumping. Because of
        // ExecuteInEditMode, this also runs in the editor.
        _width.Update(Time.deltaTime);
        _height.Update(Time.deltaTime);

        _proceduralSprite.dimensions = new Vector2(_width.Value, _height.Value);
        // Re-anchors the text to the resized sprite in the same frame.
        m_text.GetComponent<MeshAnchor>().Update();
    }

    void Update()
    {
        UpdateOrientation();
        UpdateBallonSize();
    }

    /// <summary>
    /// Each call starts a new Present coroutine; see Present for what happens when one is already
    /// running.
    /// </summary>
    public void SetDialogSequence(IDialogSequence sequence)
    {
        StartCoroutine(Present(sequence));
    }

    /// <summary>
    /// Returns true when this skip will close the balloon: the last line is fully shown, or closing
    /// has already begun.
    /// </summary>
    public bool Skip()
    {
        _skipped = true;
        return _canDestroy || _isDestroying;
    }
}
