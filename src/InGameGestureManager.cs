/*
 * Turns taps, drags and mouse hover on the board into calls on the current run. The constructor
 * subscribes OnTap and OnDrag to the gesture interpreter and links run selection to board
 * highlighting. Update must be called every frame for hover highlighting and right-click cancel.
 * Each drag keeps one IDragEffectManager keyed by its gesture, added when the drag starts and
 * cleared on release. A tap can open a separate mouse-over effect that Update keeps until the
 * caster no longer validates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameGestureManager
{
    public Camera m_camera;
    private CRun m_run;
    private NamedSingletonComponent<UILabel> m_chainLabel;
    /// <summary>
    /// Set through SetGameplayInputBlock; it stops tap and drag handling but not Update's hover
    /// effect or right-click cancel.
    /// </summary>
    private bool m_gamePlayBlocked;
    private Dictionary<DragGesture, IDragEffectManager> _dragEffects = new Dictionary<DragGesture, IDragEffectManager>();
    private const string K_DESCENT_LINE_PATH = "DescentLine";
    private DragEffectMouseManager _mouseOverEffect;
    private PieceView _pieceOver;
    private const string K_MOUSE_OVER = "Placeholder/CastMouseOver";
    private GameObject _mouseOverFX;
    /// <summary>
    /// Static, so HasMouseOver reports the value written by whichever instance updated most
    /// recently.
    /// </summary>
    private static bool _hasMouseOver; 
    
    public InGameGestureManager(CRun match)
    {
        m_run = match;
        m_camera = Guaranteed<Camera>.Instance;

        // Highlights on the board each piece the run reports as selected.
        m_run.OnSelection.Register(
            piece=>
            {
                Guaranteed<CBoard>.Instance.HighlightPiece(piece);
            });
        
        InitiateEvents();
    }

    public static bool HasMouseOver
    {
        get
        {
            return _hasMouseOver;
        }
    }

    private bool IsWalk(IPiece piece)
    {
        return piece.IsViking;
    }
    
    void InitiateEvents()
    {
        Guaranteed<GestureInterpreter>.Instance.DragEvents.Subscribe(OnDrag);
        Guaranteed<GestureInterpreter>.Instance.TapEvents.Subscribe(OnTap);
    }
    
    /// <summary>
    /// Checks run in a fixed order: input block, cutscene slide skip, dialog skip, board block,
    /// then the board tap. Only the two skip cases return true; a board tap returns false even
    /// after it reaches the run.
    /// </summary>
    bool OnTap(TapGesture tap)
    {
        if (m_gamePlayBlocked)
            return false;

        if (CutSceneController.SkipSlide())
            return true;

        if (DialogSystem.IsActive)
        {
            DialogSystem.Skip();
            return true;
        }

        if (CBoard.IsBlocked())
        {
            return false;
        }
        
        // A hit piece taps its own position, and a miss taps the board's out-of-board position.
        var pieceView = Utils.GetHitPiece<PieceView>(m_camera, tap.Position);
        var caster = m_run.Caster;
        if (pieceView != null)
        {
            var position = pieceView.LogicPiece.Position;
            // Creates a mouse-over effect only when none exists; it stays until Update finds it
            // invalid.
            if (_mouseOverEffect == null)
            {
                var effect = GetEffect(caster, position);
                if (effect != null)
                {
                    _mouseOverEffect = new DragEffectMouseManager(caster, effect);
                }
            }
            m_run.Tap(pieceView.LogicPiece.Position);
        }
        else
            m_run.Tap(CLogicBoard.K_OUT_OF_BOARD_POSITION);
        return false;
    }
    
    /// <summary>
    /// Returns an area effect only when pos is a valid target for the caster. A tank always gets
    /// one, anchored on the tank's own position. A shooter needs HasRiccochet and a sneaky piece
    /// needs HasTrapMaster; every other case gets null.
    /// </summary>
    private IDragEffectManager GetEffect(ICaster caster, PiecePosition pos)
    {
        if (caster.ValidPositions.Contains(pos))
        {
            if (caster is CLogicVikingTankPiece)
            {
                return new CAdjacentSkillDragEffect(m_run.Board, pos, true, (caster as LogicVikingPiece).Position); 
            }
            else if (caster is CLogicVikingShooterPiece)
            {
                var shooter = caster as CLogicVikingShooterPiece;
                if (shooter.HasRiccochet)
                {
                    return new CAdjacentSkillDragEffect(m_run.Board, pos, false, null);
                }
            }
            else if (caster is CLogicVikingSneakyPiece)
            {
                var sneaky = caster as CLogicVikingSneakyPiece;
                if (sneaky.HasTrapMaster)
                {
                    return new CAdjacentSkillDragEffect(m_run.Board, pos, false, null);
                }
            }  
        }
        return null;
        
    }
    
    bool OnDrag(DragGesture drag)
    {
        if (m_gamePlayBlocked || CBoard.IsBlocked() || DialogSystem.IsActive)
        {
            return false;
        }
        
        var pieceView = Utils.GetHitPiece<PieceView>(m_camera, drag.FirstPoint);        

        if (pieceView != null)
        {
            var startPosition = pieceView.LogicPiece.Position;
            // A viking start piece gets a cell highlight keyed by this drag; Dictionary.Add throws
            // if the same gesture object is already a key.
            if (IsWalk(pieceView.LogicPiece))
            {
                _dragEffects.Add(drag, CreateDragEffect(startPosition));
                if (pieceView.LogicPiece.IsViking)
                {
                    var vk = ( pieceView.LogicPiece as LogicVikingPiece );
                    vk.TriggerOnTouch();
                }
            }
            
            var caster = m_run.Caster;
           
            // If the caster has an area effect for this cell, it replaces the highlight, and the
            // earlier effect is cleared first so its visuals do not linger.
            var effect = GetEffect(caster, startPosition);
            
            if (effect != null)
            {
                IDragEffectManager dragEffect;
                if (_dragEffects.TryGetValue(drag, out dragEffect))
                {
                    dragEffect.Clear();
                    _dragEffects.Remove(drag);
                    Debug.LogWarning("Drag effect already om dictionary " + drag.ToString());
                }
                _dragEffects[drag] = effect;
            }
            
            
            PieceView lastPiece = null;
            // Each drag step moves this gesture's effect to the cell under the pointer; off-board
            // points leave the effect where it was.
            drag.OnDrag.Register( obj => 
                {
                    var decentedPiece = Utils.GetHitPiece<PieceView>(m_camera, drag.LastPoint);
                    
                    if (decentedPiece != null)
                    {
                        var position = decentedPiece.LogicPiece.Position;       
                        
                        if (_dragEffects.ContainsKey(obj)) 
                        {
                            _dragEffects[obj].UpdatePosition(position);
                        }
                            
                        if(decentedPiece != lastPiece)
                        {
                            lastPiece = decentedPiece;
                        }
                    }              
                }
            );
            
            // On release the run gets the start piece's current cell and an end cell. The end cell
            // is the one under the pointer or, off the board, the effect's last position; with
            // neither, no Drag call is made. Any effect for this gesture is then cleared and
            // removed.
            drag.OnDragComplete.Register( obj =>
                {
                    var decentedPiece = Utils.GetHitPiece<PieceView>(m_camera, drag.LastPoint);
                
                    if (decentedPiece != null)
                    {
                        m_run.Drag(pieceView.LogicPiece.Position, decentedPiece.LogicPiece.Position);
                    }
                    else
                    {
                        if (_dragEffects.ContainsKey(obj))
                        {
                            m_run.Drag(pieceView.LogicPiece.Position, _dragEffects[obj].GetLastPosition());
                        }
                    }
                    lastPiece = null;
                    
                    if (_dragEffects.ContainsKey(obj))
                    {
                        _dragEffects[obj].Clear();
                        _dragEffects.Remove(obj);
                    }
                }
            );
            // Returns true only when the drag started on a piece; otherwise no callbacks are
            // registered.
            return true;
        }
        return false;
    }
    
    public void Update()
    {
        // Uses the board's caster here, whereas tap and drag use the run's caster.
        Camera camera = Guaranteed<Camera>.Instance;
        PieceView pieceOver = null;
        var caster = Guaranteed<CBoard>.Instance.Caster;
        
        // Revalidated every frame; once invalid it is dropped, so the plain caster check below
        // takes over.
        if (_mouseOverEffect != null)
        {
            _mouseOverEffect.UpdateValidation(caster);
            if (!_mouseOverEffect.IsValid)
            {
                _mouseOverEffect = null;
            }
        }
        
        // Calls m_run.Cancel on right click regardless of the gameplay input block.
        if (Input.GetMouseButtonDown(1))
        {
            m_run.Cancel();
        }

        // With an active mouse-over effect, the hovered cell must be in SecondValidPositions. An
        // invalid cell is sent to the effect as null and produces no hover FX.
        if (_mouseOverEffect != null)
        {
            pieceOver = Utils.GetHitPiece<PieceView>(camera, Input.mousePosition);
            if (pieceOver != null)
            {
                var position = pieceOver.LogicPiece.Position;
                var isValid = caster.SecondValidPositions.Contains(position);
                _mouseOverEffect.UpdatePosition(isValid ? position : null);
                if (!isValid)
                {
                    pieceOver = null;
                }
            } 
        }
        else if (caster != null && !(caster is NullCaster))
        {
            // Otherwise, with a real caster, only cells in ValidPositions count as hovered.
            pieceOver = Utils.GetHitPiece<PieceView>(camera, Input.mousePosition);
            if (pieceOver != null && pieceOver.LogicPiece != null && !caster.ValidPositions.Contains(pieceOver.LogicPiece.Position))
            {
                pieceOver = null;
            }    
        }
        
        // Rebuilds the FX only when the hovered piece changes, so staying on one cell keeps a
        // single instance and leaving all valid cells destroys it.
        if (pieceOver != _pieceOver)
        {
            if (_mouseOverFX != null)
            {
                MonoBehaviour.Destroy(_mouseOverFX.gameObject);
                _mouseOverFX = null;
            }
            _pieceOver = pieceOver;
            if (_pieceOver != null && _pieceOver.LogicPiece != null)
            {
                var position = _pieceOver.LogicPiece.Position;
                var worldPosition = GameScenarioManager.Current.Guide.CellPosition(position);
                // Spawned at the cell's world position from the scenario guide, with its Animator
                // IsActive flag set.
                _mouseOverFX = GameObject.Instantiate(Resources.Load(K_MOUSE_OVER), worldPosition, Quaternion.identity) as GameObject;
                if (_mouseOverFX != null)
                {
                    var animator = _mouseOverFX.GetComponent<Animator>();
                    animator.SetBool("IsActive", true);
                }
            }
        }
        
        _hasMouseOver = _mouseOverFX != null;
    }

    public void SetGameplayInputBlock(bool active)
    {
        m_gamePlayBlocked = active;
    }
    
    private IDragEffectManager CreateDragEffect(PiecePosition position)
    {
        // A plain cell highlight starting at the viking's cell.
        return new CHighlightCellDragEffect(m_run.Board, position);
    }

    private LineRenderer CreateLineRenderer()
    {
        var pfb = Resources.Load(K_DESCENT_LINE_PATH);
        GameObject instance = GameObject.Instantiate(pfb) as GameObject;
        return instance.GetComponent<LineRenderer>();
    }
}
