/*
 * Serializable configuration for one scripted part action. Its generic fields (_string0, _int0,
 * _int1 and so on) mean different things depending on _type. Reading Action builds the concrete
 * ILevelAction for that type on first use and caches it. Start, Stop, Destroy and isPlaying
 * forward to the cached action, and Destroy drops the cache so the next use builds a fresh one.
 * The object also acts as the position provider handed to several actions, computing a world
 * position from the positioning mode.
 */
using System;
using UnityEngine;

[Serializable]
public class NewPartActionData : ITransformPositionProvider, ILevelAction
{
    [SerializeField]
    private EPartActionType _type;
    [SerializeField]
    private EPrefabPositioning _positioningType;
    [SerializeField]
    private float _posX;
    [SerializeField]
    private float _posY;
    [SerializeField]
    private TransformTag.ETransformTag _posTag;
    //! prefab, popup
    [SerializeField]
    private GameObject _gameObject0;
    //! message, popup
    [SerializeField]
    private string _string0;
    //! xp, msg (LOCALIZED)
    [SerializeField]
    private int _int0;
    //! xp type, wait
    [SerializeField]
    private int _int1;
    [SerializeField]
    private int _int2;
    //! dialog actor
    [SerializeField]
    private MonoBehaviour _monoBehaviour0;
    //! in dialog, repeat each time
    [SerializeField]
    private bool _bool0;
    [SerializeField]
    private float _float0;
    //! float wait to retry msg
    [SerializeField]
    private float _float1;

    private bool _triggered;
    private ILevelAction _action;

    public NewPartActionData()
    {

    }

    /// <summary>
    /// DEFAULT_POSITION and any unmatched mode return null. REAL uses the stored coordinates
    /// directly at z 0, and TAG takes the position of the tagged transform.
    /// </summary>
    Nullable<Vector3> ITransformPositionProvider.Position
    {
        get
        {
            switch (_positioningType)
            {
                case EPrefabPositioning.DEFAULT_POSITION:
                    return null;
                case EPrefabPositioning.BOARD:
                    {
                        // Without guide lines from the current scenario manager, the position is
                        // null.
                        IBoardGuideLines g = GameScenarioManager.Current.Guide;
                        if (g != null)
                        {

                            // Board coordinates may be fractional, so the four surrounding cell
                            // positions are blended bilinearly. Example: _posX 1.25 and _posY 2
                            // give columns 1 and 2 with row 2 on both sides, so rest0 is 0.25,
                            // rest1 is 0, and the result lies a quarter of the way from cell (1,2)
                            // to cell (2,2).
                            int x0 = Mathf.FloorToInt(_posX); int y0 = Mathf.FloorToInt(_posY);
                            int x1 = Mathf.CeilToInt(_posX); int y1 = Mathf.CeilToInt(_posY);

                            Vector3 bottomLeft = g.RealCellPosition(Mathf.FloorToInt(_posX), Mathf.FloorToInt(_posY));
                            Vector3 bottomRight = g.RealCellPosition(Mathf.CeilToInt(_posX), Mathf.FloorToInt(_posY));
                            Vector3 topLeft = g.RealCellPosition(Mathf.FloorToInt(_posX), Mathf.CeilToInt(_posY));
                            Vector3 topRight = g.RealCellPosition(Mathf.CeilToInt(_posX), Mathf.CeilToInt(_posY));

                            float rest0 = _posX - x0;
                            float rest1 = _posY - y0;

                            Vector3 bottom = bottomLeft + (bottomRight - bottomLeft) * rest0;
                            Vector3 top = topLeft + (topRight - topLeft) * rest0;


                            return bottom + (top - bottom) * rest1;

                        }
                        else
                        {
                            return null;
                        }

                    }
                case EPrefabPositioning.REAL:
                    return new Vector3(_posX, _posY, 0);
                case EPrefabPositioning.TAG:
                    {
                        return TransformTag.GetTransformTagged(_posTag).position;
                    }
            }
            return null;
        }
    }

    /// <summary>
    /// True only while an action is cached, that is after Action has been read and before Destroy.
    /// </summary>
    public bool IsInUse
    {
        get
        {
            return _action != null;
        }
    }

    public bool RepeatOnRetry
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Unmatched types leave the action null; then every forwarding call does nothing and isPlaying
    /// is false. Field use per type: MESSAGE uses _string0; SCENE_EVENT uses _int1 plus a fixed
    /// string; PREFAB uses _gameObject0; POPUP uses _string0 and _gameObject0; PIECE_DESCRIPTION
    /// casts _int1 to a piece type.
    /// </summary>
    private ILevelAction Action
    {
        get
        {
            if (_action == null)
            {
                switch (_type)
                {
                    case EPartActionType.MESSAGE:
                        {
                            _action = new MessageAction(_string0, this);
                            break;
                        }
                    case EPartActionType.SCENE_EVENT:
                        {
                            _action = new LevelExitAction(_int1, "IsPulsing");
                            break;
                        }
                    case EPartActionType.PREFAB:
                        {
                            _action = new NewPrefabAction(_gameObject0, this);
                            break;
                        }
                    case EPartActionType.POPUP:
                        {
                            _action = new NewPopupAction(_string0, _gameObject0, this);
                            break;
                        }
                    case EPartActionType.DONT_USE:
                        {
                            // DONT_USE and DIALOG build the same DialogAction. The as-cast yields
                            // null when the assigned component is not a DialogActor.
                            _action = new DialogAction(_monoBehaviour0 as DialogActor, _string0, _int0, _float1, _bool0, _float0);
                            break;
                        }
                    case EPartActionType.DIALOG:
                        {
                            _action = new DialogAction(_monoBehaviour0 as DialogActor, _string0, _int0, _float1, _bool0, _float0);
                            break;
                        }
                    case EPartActionType.GIVE_XP:
                        {
                            // A negative _int0 wraps to a large unsigned amount in the cast; _int1
                            // selects the reward type.
                            _action = new GiveXpAction((uint)_int0, (EXpRewardType)_int1);
                            break;
                        }
                    case EPartActionType.PIECE_DESCRIPTION:
                        {
                            _action = new NewPiecePopupAction((PieceUtils.EType) _int1, this);
                            break;
                        }
                }
            }
            return _action;
        }
    }

    /// <summary>
    /// Reading this builds the action if it is not yet cached.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            ILevelAction action = Action;
            return action != null && action.isPlaying;
        }
    }

    /// <summary>
    /// The action is created here on first use if no earlier read built it.
    /// </summary>
    public void Start()
    {
        _triggered = true;
        ILevelAction action = Action;
        if (action != null)
        {
            action.Start();
        }
    }

    public void Stop()
    {
        _triggered = false;
        ILevelAction action = Action;
        if (action != null)
        {
            action.Stop();
        }
    }

    /// <summary>
    /// Builds the action even if it was never used, destroys it, and then clears the cache, so
    /// IsInUse turns false and the next Start rebuilds it.
    /// </summary>
    public void Destroy()
    {
        _triggered = false;
        ILevelAction action = Action;
        if (action != null)
        {
            action.Destroy();
        }
        _action = null;
    }

    public override string ToString()
    {
        // The coordinates and tag are printed only for non-default positioning, and an unset game
        // object prints as NULL.
        return string.Format("[{0}:{1},{2} {7} {8} {3}" + (_positioningType == EPrefabPositioning.DEFAULT_POSITION ? "]" : "({4},{5})({6})]"), _type, _int0, _int1, _positioningType, _posX, _posY, _posTag, _string0, _gameObject0 == null ? "NULL" : _gameObject0.name);
    }
}
