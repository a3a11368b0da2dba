/*
 * Board status that queues a hit of its damage on its own cell when destroyed. The constructor
 * links OnDestroy to Blast, and the hit command carries a filter built on OnBlast so listeners
 * learn of the blast.
 */
using UnityEngine;

public class Anomaly : BaseSlotStatus
{
    int _damage = 1;
    CEventSlot _onBlast = new CEventSlot();

    internal Anomaly(ILogicBoard board, PiecePosition pos, int damage = 1)
        : base(board, pos)
    {
        _damage = damage;
        OnDestroy.Register(Blast);
    }

    public IEventRegister OnBlast { get { return _onBlast; } }

    public void Blast()
    {
        CCommand cmd = Board.CommandFactory.CreateHitCommand(null, Position, HitInfo.DefaultMonsterHit(_damage), -1, new EventTriggerFilter<IHitResult>(_onBlast));
        Board.GameStack.AddCommand(cmd);
    }
}
