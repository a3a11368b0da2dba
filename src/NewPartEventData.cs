/*
 * Serializable description of one board or GUI event that a PartActionInstance waits for. Register
 * subscribes a typed expirable listener to the broadcaster selected by _type. The listener's
 * callback filters each event by piece category, viking, item index or board position, using
 * _int0, _int1 and the position fields. On a match it sets Triggered and forwards itself to the
 * owning ILevelEvent. Unregister expires the listener and drops the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NewPartEventData : IBoardEvent
{
    [SerializeField] private EPartEventType _type;
    [SerializeField] private int _int0;
    [SerializeField] private int _int1;

    [SerializeField] private EPartEventBoardPositionType _posType;
    [SerializeField] private int _posX;
    [SerializeField] private int _posY;

    private bool _triggered;

    private ILevelPart _part;
    private ILevelEvent _ev;
    private IExpirableTrigger _eventListener;

    public bool IsInUse { get { return _eventListener != null; } }
    public bool Triggered { get { return _triggered; } }

    /// <summary>
    /// A NONE position type matches any cell. Otherwise X is compared directly, and Y is compared
    /// after mapping through the part's virtualY when a part is set.
    /// </summary>
    private bool IsPosition(PiecePosition pos)
    {
        return _posType == EPartEventBoardPositionType.NONE ||
             (_posX == pos.X && pos.Y == (_part != null ? _part.virtualY(_posY) : _posY));
    }

    /// <summary>
    /// Category 0 matches any piece. Otherwise the category is a 1-based position in the iteration
    /// order of K_PIECES_TYPES, and idOnCategory is 0 for any piece in that group or a 1-based
    /// index within it. For example, category 2 with id 3 matches the third type of the second
    /// group. A category beyond the group count never matches.
    /// </summary>
    private bool IsPiece(IPiece piece, int category, int idOnCategory)
    {
        if (category == 0)
        {
            return true;
        }
        PieceUtils.EType type = PieceUtils.ToEnum(piece);

        int cat = 1;
        foreach (var kvCats in PieceUtils.K_PIECES_TYPES)
        {
            if (cat == category)
            {
                List<PieceUtils.EType> ls = kvCats.Value;
                int pos = ls.IndexOf(type);

                return pos != -1 && (idOnCategory == 0 || idOnCategory == pos + 1);
            }
            ++cat;
        }
        return false;
    }

    private void Callback(IPiece p, PiecePosition pos)
    {
        if (IsPiece(p, _int0, _int1) && IsPosition(pos))
        {
            Trigger();
        }
    }

    /// <summary>
    /// Non-viking pieces are ignored. _int0 of 0 accepts any viking; otherwise it is a 1-based
    /// index into K_VIKINGS.
    /// </summary>
    private void VikingCallback(IPiece p)
    {
        if (!p.IsViking)
        {
            return; // Do Nothing 
        }
        PieceUtils.EType type = PieceUtils.ToEnum(p);
        List<PieceUtils.EType> vikings = PieceUtils.K_VIKINGS;

        if (_int0 == 0 || _int0 == (vikings.IndexOf(type) + 1))
        {
            Trigger();
        }
    }

    /// <summary>
    /// _int0 is a 1-based index into ItemFactory.AllItems. An item missing from that list gives
    /// IndexOf -1, hence 0, so it matches only when _int0 is 0.
    /// </summary>
    private void ItemCallback(IItem item)
    {
        List<IItem> items = ItemFactory.AllItems;

        if (_int0 == 0 || _int0 == (items.IndexOf(item) + 1))
        {
            Trigger();
        }
    }

    private void Callback(IPiece p)
    {
        if (IsPiece(p, _int0, _int1))
        {
            Trigger();
        }
    }

    private void Callback(PiecePosition pos)
    {
        if (IsPosition(pos))
        {
            Trigger();
        }
    }

    /// <summary>
    /// Public, so it can also be fired directly. The flag is set even when no owner is registered.
    /// </summary>
    public void Trigger()
    {
        Debug.LogWarning("Trigger " + this);

        _triggered = true;

        if (_ev != null)
        {
            _ev.Trigger(this);
        }
    }

    private ExpirableTrigger<IPiece, PiecePosition> NewPiecePosTrigger()
    {
        return new ExpirableTrigger<IPiece, PiecePosition>(Callback);
    }

    private ExpirableTrigger<IPiece> NewVikingTrigger()
    {
        return new ExpirableTrigger<IPiece>(VikingCallback);
    }

    private ExpirableTrigger<IItem> NewItemTrigger()
    {
        return new ExpirableTrigger<IItem>(ItemCallback);
    }

    private ExpirableTrigger NewTrigger()
    {
        Debug.LogWarning("NewTrigger " + this);

        return new ExpirableTrigger(Trigger);
    }

    /// <summary>
    /// Chooses the broadcaster and callback shape for each event type. Types without a case leave
    /// _eventListener null, so IsInUse stays false and nothing fires.
    /// </summary>
    private void RegisterCallback()
    {
        switch (_type)
        {
            //OFF Board
            case EPartEventType.BEGIN:
                {
                    var listener = NewTrigger();
                    CBoard.EventBroadcaster.NewBegin.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.AFTER_BEGIN:
                {
                    var listener = NewTrigger();
                    CBoard.EventBroadcaster.AfterBegin.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.EXIT:
                {
                    var listener = NewTrigger();
                    CBoard.EventBroadcaster.NewEnd.Register(listener);
                    _eventListener = listener;
                    break;
                }
            //ON Board
            case EPartEventType.SET:
                {
                    // SET and DESTROY filter by both piece and board position.
                    var listener = NewPiecePosTrigger();
                    CLogicBoard.EventBroadcaster.NewSetEvent.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.DESTROY:
                {
                    var listener = NewPiecePosTrigger();
                    CLogicBoard.EventBroadcaster.NewDestroyEvent.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.CAST:
                {
                    // Piece casts pass through the viking filter.
                    var listener = NewVikingTrigger();
                    CLogicBoard.EventBroadcaster.PieceCastEvent.Register(listener);
                    _eventListener = listener;
                    break;
                }
            //GUI
            case EPartEventType.OPEN_BACKPACK:
                {
                    var listener = NewTrigger();
                    BackPackOpenView.OnOpen.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.CLOSE_BACKPACK:
                {
                    var listener = NewTrigger();
                    BackPackOpenView.OnClose.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.USE_ITEM:
                {
                    var listener = NewItemTrigger();
                    CLogicBoard.EventBroadcaster.ItemUse.Register(listener);
                    _eventListener = listener;
                    break;
                }

            case EPartEventType.BEFORE_VIKING_FINISH:
                {
                    var listener = NewVikingTrigger();
                    CBoard.EventBroadcaster.BeforeVikingFinish.Register(listener);
                    _eventListener = listener;
                    break;
                }
            case EPartEventType.ON_BOSS_REAL_DEATH:
                {
                    var listener = NewTrigger();
                    CBoard.EventBroadcaster.OnBossRealDeath.Register(listener);
                    _eventListener = listener;
                    break; 
                }
        }
    }

    /// <summary>
    /// Expires the previous listener, so registering again never leaves two live subscriptions.
    /// </summary>
    private void KillCallback()
    {
        Debug.LogWarning("Kill Callback " + this);

        if (_eventListener != null)
        {
            _eventListener.Expire();
        }
        _eventListener = null;
    }

    /// <summary>
    /// The old listener is removed before the new one is created, and Triggered is cleared
    /// afterward for the new activation.
    /// </summary>
    public void Register(ILevelEvent ev, ILevelPart part)
    {
        _ev = ev;
        _part = part;

        KillCallback();
        RegisterCallback();

        _triggered = false;
    }

    /// <summary>
    /// The argument is not checked; any call clears the listener and the owner.
    /// </summary>
    public void Unregister(ILevelEvent ev)
    {
        KillCallback();
        _ev = null;
    }

    /// <summary>
    /// Position coordinates appear only when the position type is not NONE, giving "[type:int0,int1
    /// posType]" or "[type:int0,int1 posType(x,y)]".
    /// </summary>
    public override string ToString()
    {
        return string.Format("[{0}:{1},{2} {3}" + (_posType == EPartEventBoardPositionType.NONE ? "]" : "({4},{5})]"),
          _type, _int0, _int1, _posType, _posX, _posY);
    }
}
