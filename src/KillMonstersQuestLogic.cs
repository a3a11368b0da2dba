/*
 * Counts enemy kills during runs toward a target kept in _persistentData, optionally only kills of
 * one piece type. It listens per run: RegisterRun subscribes to that run's kill relay and
 * UnregisterRun voids the listener, so kills outside a registered run are not counted.
 */
using UnityEngine;

public class KillMonstersQuestLogic : BasicQuestLogic
{
    private int _desiredCount;
    private PieceUtils.EType? _pieceType;
    private VoidableEventTrigger<IPiece> _eventListener;

    public KillMonstersQuestLogic(PieceUtils.EType? pieceType, int count)
    {
        _pieceType = pieceType;
        _desiredCount = count;
    }

    public override bool IsCompleted
    {
        get
        {
            return _desiredCount <= CurrentCount;
        }
    }

    public int CurrentCount
    {
        get
        {
            return _persistentData != null ? _persistentData.Count : 0;
        }
    }

    public override void RegisterRun(IRun run)
    {
        // Voiding the prior listener keeps a re-registered or switched run from counting each kill
        // twice.
        if (_eventListener != null){
            _eventListener.Void();
        }   

        _eventListener = new VoidableEventTrigger<IPiece>(OnEnemyKill);

        run.GameEventsRelay.OnEnemyKilled.Register(_eventListener);
    }

    public override void UnregisterRun(IRun run)
    {
        if (_eventListener != null){
            // The run argument is not consulted; whichever listener is current gets voided.
            _eventListener.Void();
        }   

        _eventListener = null;
    }

    private void OnEnemyKill(IPiece piece)
    { 
        // A null piece type counts every kill; otherwise the killed piece's enum value must equal
        // it.
        if (_persistentData != null && (_pieceType == null || PieceUtils.ToEnum(piece) == _pieceType.Value))
        {
            _persistentData.Count++;
        }
    }

    public override string ToString()
    {
        return string.Format("Kill {0}/{1} {2}", CurrentCount, _desiredCount, _pieceType != null ? _pieceType.ToString() : "Monsters");
    }

    public override string Description
    {
        get
        {
            return base.Description + "&<" + _desiredCount + ">&" + ((_pieceType != null) ? _pieceType.ToString() : "KillMonstersQuestLogic_ANY_MONSTER");
        }
    }

    public override int Total
    {
        get
        {
            return _desiredCount;
        }
    }

}
