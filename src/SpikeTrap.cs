/*
 * Cell trap driven by player moves. ResetCount arms a duration that calls RaiseSpike when it
 * expires. RaiseSpike sets a flag and arms the next cycle. The next BeforeTick turns the flag into
 * a 2-damage hit command whose results fire OnRaise.
 */
using UnityEngine;

public class SpikeTrap : BaseSlotStatus
{
    ICountableDuration _duration;
    internal SpikeTrap(ILogicBoard board, PiecePosition pos)
        : base(board, pos)
    {
        // With a delay of -1, the first raise comes after 2 + -1 = 1 player move; each later cycle
        // passes a delay of 1, so it lasts 3 moves.
        ResetCount(-1);
    }

    bool _hit;

    CEventSlot _raise = new CEventSlot();
    public IEventRegister OnRaise { get { return _raise; } }

    public IEventRegister OnWarning { get { return _turnCountChanged; } }

    CEventSlot _turnCountChanged = new CEventSlot();

    CEventSlot _onReset = new CEventSlot();
    public IEventRegister OnReset { get { return _onReset; } }

    public override void BeforeTick(ITickStats stats)
    {
        if (_hit)
        {
            CCommand command = Board.CommandFactory.CreateHitCommand(null, Position, HitInfo.DefaultMonsterHit(2), -1, new EventTriggerFilter<IHitResult>(_raise));
            Board.GameStack.AddCommand(command);
            _hit = false;
        }
    }

    public void ResetCount(int delay)
    {
        _duration = Board.Duration.PlayerMoves(2 + delay);
        _duration.OnExpiration.Register(RaiseSpike);
        // A second duration with the same move count fires OnWarning when it expires.
        Board.Duration.PlayerMoves(2 + delay).OnExpiration.Register(_turnCountChanged);
    }

    public void RaiseSpike()
    {
        _hit = true;
        ResetCount(1);
    }
}
