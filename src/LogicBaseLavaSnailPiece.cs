/*
 * Base for lava snails that count down, give two warnings and then strike a chosen cell. Each
 * post-tick that has player moves and free attacking lowers the delay. At 0 a target is picked and
 * OnTell1 fires, at -1 OnTell2 fires, and at -2 the hit is queued and Reset restarts the count.
 * Subclasses supply the delay range, and the constructor draws the first delay. Pieces built
 * without a board never tick.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LogicBaseLavaSnailPiece : LogicUnreactableMonster
{
    private CEventSlot _onTell1 = new CEventSlot();
    private CEventSlot _onTell2 = new CEventSlot();
    private CEventSlot _onReset = new CEventSlot();
	private CEventSlot<PiecePosition> _onTargetHit = new CEventSlot<PiecePosition>();
    private int currentDelay;

    protected abstract int MinDelay { get; }
    protected abstract int MaxDelay { get; }

    public LogicBaseLavaSnailPiece(PiecePosition pos, ILogicBoard board, int life)
        : base(pos, board, life)
    {
        // The int overload of Random.Range excludes its upper bound, so the +1 makes MaxDelay
        // reachable.
        currentDelay = UnityEngine.Random.Range(MinDelay, MaxDelay + 1);
		
		if(Board != null)
		{
	       // The condition stops the countdown once this piece's life is gone.
	       Board.GameStack.Events.OnPosTick.Register(new ConditionalEventListener<ITickStats>(OnTurnEnd, () => Life.IsAlive));
		}
		else
		{
			Debug.LogError("Fake Lava Snail Piece, IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
		}
    }

    public int NextAttack
    {
        get { return currentDelay; }
    }

    public PiecePosition CurrentTarget { get; private set; }

    public IEventRegister OnTell1
    {
        get { return _onTell1; }
    }

    public IEventRegister OnTell2
    {
        get { return _onTell2; }
    }

    public IEventRegister OnReset
    {
        get { return _onReset; }
    }
	
	public IEventRegister<PiecePosition> OnTargetHit
	{
		get{ return _onTargetHit; }
	}

    void OnTurnEnd(ITickStats stats)
    {
        if(!CanAttack.Free || !stats.HasPlayerMoves)
        {
            return;
        }

        currentDelay--;
        // With a drawn delay of 2, the first tick leaves 1, the second picks a target and gives
        // the first warning, the third gives the second warning, and the fourth attacks.
        switch (currentDelay)
        {
            case 0:
                FindNewTarget();
                _onTell1.Trigger();
                break;

            case -1:
                _onTell2.Trigger();
                break;

            case -2:
                PrepareAttack();
                break;
        }
    }
    
    void Reset()
    {
        CurrentTarget = null;
        _onReset.Trigger();
        currentDelay = UnityEngine.Random.Range(MinDelay, MaxDelay + 1);
    }

    void PrepareAttack()
    {
        if (CanAttack.Free && CurrentTarget != null)
        {
			// The target is copied because Reset runs right after the command is queued and clears
			// CurrentTarget, while the callback fires only when the command resolves.
			PiecePosition target = CurrentTarget;
			
			Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, target, AttackHitInfo,
			                                                                 0, new EventTriggerFilter<IHitResult>(
			                                                                      new ActionEventCapsule(() => {_OnAttack.Trigger(); _onTargetHit.Trigger(target);})
			                                                                 )));
        }

        Reset();
    }

    void FindNewTarget()
    {
        List<PiecePosition> targets = new List<PiecePosition>();

        // Only columns up to Columns-2 are scanned. Each Viking cell is a candidate, and so is the
        // empty cell to its right when that cell is not in the last column, so the last column is
        // never a target.
        for (int x = 0; x < Board.Columns-1; x++)
        {
            for (int y = 0; y < Board.Rows; y++)
            {
                PiecePosition pos = new PiecePosition(x, y);
                IPiece p = Board.GetPiece(pos);

                if(p.IsViking)
                {
                    if (!targets.Contains(pos))
                    {
                        targets.Add(pos);
                    }

                    if (x < Board.Columns-2)
                    {
                        PiecePosition second = new PiecePosition(x + 1, y);
                        IPiece secondPiece = Board.GetPiece(second);

                        if (secondPiece.IsEmpty && !targets.Contains(second))
                        {
                            targets.Add(second);
                        }
                    }
                }
            }
        }

        if (targets.Count == 0)
        {
            CurrentTarget = PiecePosition.Null;
        }
        else
        {
            // Each candidate is equally likely because the int overload of Random.Range excludes
            // targets.Count.
            int target = UnityEngine.Random.Range(0, targets.Count);
            CurrentTarget = targets[target];
        }
    }
}
