/*
 * Binds an effect to a general piece event through the IPiece interface. Start registers the
 * handler that Trigger(t) builds on the event chosen by the serialized _event. Heal and death are
 * taken from the piece's Life object, not from the piece itself.
 */
using System;
using UnityEngine;

[Serializable]
public class PieceFxInstance : FxInstance<IPiece>
{
    enum EPieceEvent
    {
        OnHitTaken,
        OnDamageTaken,
        OnPieceSwapped,
        OnAddStatus,
        OnHeal,
        OnDeath,
    }

    [SerializeField]
    private EPieceEvent _event;

    public override void Start(IPiece piece, UnityEngine.Transform t)
    {
        switch (_event)
        {
            case EPieceEvent.OnHitTaken:
                piece.OnHitTaken.Register(Trigger(t));
                break;
            case EPieceEvent.OnDamageTaken:
                piece.OnDamageTaken.Register(Trigger(t));
                break;
            case EPieceEvent.OnPieceSwapped:
                piece.OnPieceSwapped.Register(Trigger(t));
                break;
            case EPieceEvent.OnAddStatus:
                piece.OnAddStatus.Register(Trigger(t));
                break;
            case EPieceEvent.OnHeal:
                // Heal and death live on piece.Life, so Life must be non-null when Start runs for
                // these two cases.
                piece.Life.OnHeal.Register(Trigger(t));
                break;
            case EPieceEvent.OnDeath:
                piece.Life.OnDeath.Register(Trigger(t));
                break;
        }
    }

    public override string ToString()
    {
        return string.Format("[PieceFxInstance:{0} from {1}]", _event, base.ToString());
    }
}
