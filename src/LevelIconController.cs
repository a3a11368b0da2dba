/*
 * Drives a world map level icon's look through three states: blocked, open and cleared. Awake
 * creates animators that share one UpdaterOnDemand, and each pushes its value into sprite colours,
 * element alpha or particle emission. SetSkin supplies the node and skin colours; LateUpdate does
 * nothing until then. After that, every frame recomputes reachability, picks the state, pulses the
 * bright sprite and scales the icon when selected. SetState writes each state change to the
 * party's progression, and StartSkin reads it back to restore the icon without fading through
 * states.
 */
using UnityEngine;

public class LevelIconController : MonoBehaviour
{
    /// <summary>
    /// Stored in progression as an int and cast back, so the order (BLOCKED 0, OPEN 1, CLEARED 2)
    /// must match what LastState returns.
    /// </summary>
    private enum EIconState
    {
        BLOCKED,
        OPEN,
        CLEARED
    }

    [SerializeField]
    private ELevelIconType _type;

    [SerializeField]
    private SpriteRenderer _background;

    [SerializeField]
    private SpriteRenderer _additive;

    [SerializeField]
    private SpriteRenderer _bright;

    [SerializeField]
    private SpriteRenderer[] _elements;

    [SerializeField]
    private ParticleSystem[] _particles;

    /// <summary>
    /// Per-particle emission rate at full element value; particles without an entry use 6.
    /// </summary>
    [SerializeField]
    private float[] _particlesEmissions;

    [SerializeField]
    private SpriteRenderer[] _grayOutElements;

    /// <summary>
    /// Read by the same index as _grayOutElements, so it needs at least as many entries.
    /// </summary>
    [SerializeField]
    private Color[] _grayOutColors;

    [SerializeField]
    private SpriteRenderer _blockIcon;

    private EIconState _state;

    // Only for skins
    private ColorAnimator _baseColor;
    private FloatAnimator _brightFade;

    private FloatAnimator _elemensAnim;

    //For skings and clear
    private ColorAnimator _baseAdditiveColor;
    private FloatAnimator _brightVariationFade;

    /// <summary>
    /// Half-transparent white, the colour elements take when fully faded.
    /// </summary>
    private Color _alphaColor = new Color(1f, 1f, 1f, 0.5f);

    #region Skins

    private WorldNodeIconDefinition _definition;
    private WorldNodeIconColorDefinition _skin;

    /// <summary>
    /// Product of the bright fade, a sine wave remapped to 0..1 with period BrightCycleTime, and
    /// the variation fade. With both fades at 1, it is 1 at a quarter cycle and 0 at three
    /// quarters; cleared and blocked states drive it to 0.
    /// </summary>
    float BrightVariation
    {
        get
        {
            return _brightFade.Value *
               (Mathf.Sin(2 * Mathf.PI * Time.time / _definition.BrightCycleTime) * 0.5f + 0.5f) *
               _brightVariationFade.Value;
        }
    }

    //Animators

    private FloatAnimator _selectionFade; //this is for scaling

    static readonly Color _maxBrightColor = new Color(0.1f, 0.1f, 0.1f);

    //Configs
    private WorldNode _node;
    #endregion

    #region Conditions
    /// <summary>
    /// Reads the raw _canReach, so a reachable icon that is hidden for lack of a detector still
    /// gets brightness and selection scaling.
    /// </summary>
    private bool CanScale
    {
        get
        {
            return _canReach;
        }
    }

    private bool _canReach;
    private bool _cleared;
    private bool _hidden;

    public bool Cleared
    {
        get
        {
            return _cleared;
        }
        set
        {
            // State is re-evaluated only on an actual change.
            if( _cleared != value )
            {
                _cleared = value;
                UpdateState();
            }
        }
    }

    /// <summary>
    /// Recomputes _hidden on every read: HIDDEN icons need the MysteryDetector on the party ship,
    /// and SUPER_HIDDEN need the SuperMysteryDetector. A hidden icon reads as unreachable even when
    /// _canReach is true.
    /// </summary>
    public bool CanReach
    {
        get
        {
            IVikingParty party = PartyManager.Party;
            IShip ship = party.Ship;
            _hidden = ( ( _type == ELevelIconType.HIDDEN && !ship.Contains( ShipUpgradeFactory.MysteryDetector ) ) ||
                            ( _type == ELevelIconType.SUPER_HIDDEN && !ship.Contains( ShipUpgradeFactory.SuperMysteryDetector ) ) );
            return !_hidden && _canReach;
        }
        set
        {
            if( _canReach == value )
                return;
            _canReach = value;
            UpdateState();
        }
    }


    #endregion

    public void Select()
    {
        _selectionFade.SetDesire( 1f );
    }

    public void Unselect()
    {
        _selectionFade.SetDesire( 0f );
    }

    #region Monobehaviour

    private void Awake()
    {
        // One updater is shared by every animator on this icon.
        var updater = new UpdaterOnDemand( this );

        _baseColor = new ColorAnimator( updater, 3f, 3f, 3f );
        _baseColor.OnColorUpdate.Register( UpdateBaseColor );
        _elemensAnim = new FloatAnimator( updater, 0f, 1f, 3f, 3f, 3f );
        _elemensAnim.OnValueUpdate.Register( UpdateElements );
        // Applies the element animator's desired value once, so elements and particles match it
        // before any animated update arrives.
        UpdateElements( _elemensAnim.DesiredValue );
        _baseAdditiveColor = new ColorAnimator( updater, 3f, 3f, 3f );
        _baseAdditiveColor.OnColorUpdate.Register( UpdateBaseAdditiveColor );
        _selectionFade = new FloatAnimator( updater, 0f, 1f, 100f, 100f, 100f );
        _brightFade = new FloatAnimator( updater, 0f, 1f, 5f, 5f, 5f );
        _brightVariationFade = new FloatAnimator( updater, 0f, 1f, 5f, 5f, 5f );
    }

    private void UpdateBaseColor( Color color )
    {
        if( _background != null )
        {
            _background.color = color;
        }
    }

    private void UpdateBaseAdditiveColor( Color color )
    {
        if( _additive != null )
        {
            _additive.color = color;
        }
    }

    private void UpdateElements( float value )
    {
        for( int i = 0; i < _elements.Length; i++ )
        {
            if( _elements[ i ] != null )
            {
                // Value 0 gives half-transparent white and 1 gives opaque white.
                _elements[ i ].color = Color.Lerp( _alphaColor, Color.white, value );
            }
        }
        for (int i = 0; i < _particles.Length; i++)
        {
            ParticleSystem ps = _particles[i];
            ParticleSystem.EmissionModule emission = ps.emission;
            float rateT = 6;
            if( i < _particlesEmissions.Length )
            {
                rateT = _particlesEmissions[ i ];
            }
            // Emission scales linearly with value; for example, value 0.5 at rate 6 gives 3.
            emission.rate = ( value * rateT );

            // Particles play whenever value is not about zero, and are started or stopped only
            // when that differs from their current state.
            bool playing = !Mathf.Approximately( value, 0 );
            if (playing != ps.isPlaying)
            {
                if (playing)
                {
                    ps.Play();
                }
                else
                {
                    ps.Stop();
                }
            }
        }
        for( int i = 0; i < _grayOutElements.Length; i++ )
        {
            if( _grayOutElements[ i ] != null )
            {
                // At value 0 the RGB is cut to 30% with alpha kept, and at 1 the full colour
                // shows. For example, (1, 0.5, 0, 1) starts at (0.3, 0.15, 0, 1).
                _grayOutElements[ i ].color = Color.Lerp(
                    new Color( _grayOutColors[ i ].r * 0.3f, _grayOutColors[ i ].g * 0.3f, _grayOutColors[ i ].b * 0.3f, _grayOutColors[ i ].a ),
                    _grayOutColors[ i ],
                    value );
            }
        }
    }

    public void SetSkin( WorldNode node, WorldNodeIconDefinition skinDefs )
    {
        _node = node;
        _definition = skinDefs;
        // Picks this icon's colours from the skin set by its type.
        _skin = skinDefs.GetSkin( _type );

        StartSkin();
    }

    private void StartSkin()
    {
        IWorldNodeProgressionData progression = PartyManager.Party.Progression;
        // Restores the last recorded state with ForcedSetState, which neither compares with _state
        // nor writes back. Each animator is then started at the target that state just set.
        EIconState state = (EIconState)progression.LastState(_node);

        ForcedSetState( state );

        _baseColor.Start( _baseColor.Desired );
        _brightFade.Start( _brightFade.DesiredValue );
        _elemensAnim.Start( _elemensAnim.DesiredValue );
        _baseAdditiveColor.Start( _baseAdditiveColor.Desired );
        _brightVariationFade.Start( _brightVariationFade.DesiredValue );
        // When elements are fully shown, each particle system is advanced by one start lifetime so
        // it appears already populated.
        if( Mathf.Approximately(_elemensAnim.Value, 1f) )
        {
            for (int i = 0; i < _particles.Length; i++)
            {
                _particles[i].Simulate(_particles[i].startLifetime);
            }
        }
    }

    /// <summary>
    /// Open: elements shown, brightness pulsing and the block icon visible.
    /// </summary>
    private void SetOpenNotCleared()
    {
        _state = EIconState.OPEN;
        _elemensAnim.SetDesire( 1 );
        _baseAdditiveColor.SetAlpha( 1 );
        _brightFade.SetDesire( 1 );
        _brightVariationFade.SetDesire( 1f );
        if( _blockIcon != null )
        {
            _blockIcon.gameObject.SetActive( true );
        }

        // Without a skin, only the fade and alpha targets change and the colours stay as they
        // were.
        if( _skin == null )
            return;

        _baseAdditiveColor.SetColor( _skin.BaseAdditiveColor );
        if( _baseColor != null )
        {
            _baseColor.SetColor( _skin.BaseColor );
        }
    }

    /// <summary>
    /// Cleared: elements shown, brightness off and the block icon hidden.
    /// </summary>
    private void SetOpenCleared()
    {
        _state = EIconState.CLEARED;
        _elemensAnim.SetDesire( 1 );
        _baseAdditiveColor.SetAlpha( 1 );
        _brightFade.SetDesire( 0f );
        _brightVariationFade.SetDesire( 0f );
        if( _blockIcon != null )
        {
            _blockIcon.gameObject.SetActive( false );
        }

        if( _skin == null )
            return;

        _baseAdditiveColor.SetColor( _skin.BaseAdditiveColor );
        if( _baseColor != null )
        {
            _baseColor.SetColor( _skin.BaseColor );
        }
    }

    /// <summary>
    /// Blocked: elements faded, additive alpha lowered, no brightness and the block icon shown.
    /// </summary>
    private void SetClosed()
    {
        _state = EIconState.BLOCKED;
        _elemensAnim.SetDesire( 0 );
        _baseAdditiveColor.SetAlpha( 0.5f );
        _baseAdditiveColor.SetAlpha( 0.1f );
        _brightFade.SetDesire( 0 );
        _brightVariationFade.SetDesire( 0f );
        if( _blockIcon != null )
        {
            _blockIcon.gameObject.SetActive( true );
        }

        if( _skin == null )
            return;

        _baseAdditiveColor.SetColor( _skin.BaseAdditiveColor );
        if( _baseColor != null )
        {
            // Keeps 15% of each channel; for example, a channel of 0.8 becomes 0.12.
            _baseColor.SetColor( Color.Lerp( _skin.BaseColor , Color.black , 0.85f ) );
        }
    }

    private void ForcedSetState( EIconState state )
    {
        switch( state )
        {
            case EIconState.BLOCKED:
                SetClosed();
                break;
            case EIconState.OPEN:
                SetOpenNotCleared();
                break;
            case EIconState.CLEARED:
                SetOpenCleared();
                break;
        }
    }

    /// <summary>
    /// Returns early when unchanged, so progression is written only on transitions.
    /// </summary>
    private void SetState( EIconState state )
    {
        if( state == _state ) 
            return;

        ForcedSetState( state );

        IWorldNodeProgressionData progression = PartyManager.Party.Progression;
        progression.LastSetState( _node, (int)_state );
    }

    private void UpdateState()
    {
        // An unreachable icon is blocked whether or not it is cleared.
        if( !CanReach )
        {
            SetState( EIconState.BLOCKED );
            return;
        }
        SetState( _cleared ? EIconState.CLEARED : EIconState.OPEN );
    }

    private void LateUpdate()
    {
        if( _skin == null ) return;
        if( _node == null ) return;

        // Recomputed every frame because CanReach depends on ship upgrades that change without
        // going through the setters.
        UpdateState();

        //Scale
        if( _bright != null )
        {
            _bright.enabled = CanScale;
        }
        if( !CanScale )
        {
            // Unreachable icons stay at unit scale.
            transform.localScale = Vector3.one;
        }
        else
        {
            // The glow is the additive colour 60% of the way to black, with its alpha scaled by
            // BrightVariation.
            Color brightColor = Color.Lerp( _skin.BaseAdditiveColor, Color.black, 0.6f );
            brightColor.a *= BrightVariation;

            if( _bright != null )
            {
                _bright.color = brightColor;
            }
            // Scale runs from 1 when unselected to 1.1 when fully selected.
            transform.localScale = Vector3.one * Mathf.Lerp( 1, 1.1f, _selectionFade.Value );
        }
    }

    #endregion
}
