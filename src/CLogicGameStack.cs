/*
 * Queues commands for the next turn and runs them in Tick, reporting through before-tick and
 * post-tick events. Tick first lets the movement manager resolve and checks whether any eligible
 * command is a player move, then fires BeforeTick. It then snapshots and empties the queue and
 * activates each eligible command. Commands added while post-tick handlers run go to the front of
 * the new queue, and actions registered with ExecuteAfterThisTurn run once at the end of a Tick
 * that had commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;

class CLogicGameStack : IGameStack
{
    #region IEnumerable<CCommand> members
    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_nextTurnCommands.GetEnumerator();
    }
    #endregion

    private IRealMovimentManager m_moviment;

    private List<Action> m_actionsAfterThisTurn;

    private List<CCommand> m_nextTurnCommands;

    private bool m_OnPosTick;

    private StackEvents _events = new StackEvents();
    public IStackEvents Events { get { return _events; } }

    public CLogicGameStack (IRealMovimentManager moviment)
    {
        m_moviment = moviment;
        m_nextTurnCommands = new List<CCommand>();
        m_actionsAfterThisTurn = new List<Action>();
    }

    public IEnumerator<CCommand> GetEnumerator()
    {
        return m_nextTurnCommands.GetEnumerator();
    }

    /// <summary>
    /// Counts queued commands plus those the movement manager reports as possible, so Working stays
    /// true while either one has work.
    /// </summary>
    public int CommandsQueueCount
    {
        get
        {
            return m_nextTurnCommands.Count + m_moviment.PossibleCommands;
        }
    }

    public bool Working
    {
        get
        {
            return CommandsQueueCount != 0;
        }
    }
    
    public bool AddCommand(CCommand command)
    {
        // A command is rejected as a duplicate only when it has a source, its UniqueFactor is not
        // -1, and a queued command matches both; any other command is always queued. The return
        // value tells whether it was added.
        if (command.Source != null && command.UniqueFactor != -1 && m_nextTurnCommands.Find((c) => (command.UniqueFactor == c.UniqueFactor && command.Source.Equals(c.Source))) != null)
        {
            return false;
        }

         // While PosTick handlers run, each new command is inserted at index 0, ahead of those
         // queued during activation; several such inserts end up in reverse order.
         if (m_OnPosTick == true) //Patch for race condition
            m_nextTurnCommands.Insert(0, command);
        else
            m_nextTurnCommands.Add(command);
        return true;
    }

    public void ExecuteAfterThisTurn(Action action)
    {
        m_actionsAfterThisTurn.Add(action);
    }

    public bool ExistsCommandWithSource(IPiece source)
    {
        // source must not be null, since Equals is called on it.
        return m_nextTurnCommands.Find((c) => source.Equals(c.Source)) != null;
    }

    public void Clear()
    {
        // Empties only the command queue; actions waiting for the end of the turn are kept.
        m_nextTurnCommands.Clear();
    }

	public List<IPiece> NextCommandsSources {
		get {
			var ret = new List<IPiece>();

			foreach (var com in m_nextTurnCommands) {
				ret.Add(com.Source);
			}

			return ret;
		}
	}

	public List<IPiece> NextCommandsTargets {
		get {
			var ret = new List<IPiece>();

			foreach (var com in m_nextTurnCommands) {
				ret.Add(com.Target);
			}

			return ret;
		}
	}

    public void Tick()
    {
        // The movement manager resolves on every Tick, even when no command is queued.
        m_moviment.Resolve();

        String commandsLog = " { ";
        foreach (CCommand cc in m_nextTurnCommands)
        {
            commandsLog += cc.ToString() + ", ";
        }
        commandsLog += " } ";

        // With an empty queue Tick stops here: no events fire, and after-turn actions wait for a
        // later Tick.
        if (m_nextTurnCommands.Count == 0)
        {
            return;
        }

        bool hasPlayerMoves = false;
        for (int i = 0; i < m_nextTurnCommands.Count; i++)
        {
            CCommand command = m_nextTurnCommands[i];
            var life = command.Source as ILogicLifePiece;
            // A command is eligible unless its source is a monster with a life component that is
            // not alive; a null source or a source without life is always eligible.
            if (life == null || life.Life.IsAlive || !command.Source.IsMonster)
            {
                hasPlayerMoves |= command.PlayerMove;
            }
        }

        var stats = new TickStats(hasPlayerMoves);
        _events.BeforeTickTrigger.Trigger(stats);

        // Snapshot then clear, so commands queued by Activate or by handlers go into the fresh
        // queue for the next turn instead of into this loop.
        List<CCommand> commandList = new List<CCommand>(m_nextTurnCommands);
        m_nextTurnCommands.Clear();
        hasPlayerMoves = false;

        for (int i = 0; i < commandList.Count; i++)
        {
            CCommand command = commandList[i];

            // Eligibility is checked again, so a source killed by a BeforeTick handler or by an
            // earlier command in this loop is skipped.
            ILogicLifePiece life = command.Source as ILogicLifePiece;
            if (life == null || life.Life.IsAlive || !command.Source.IsMonster)
            {
                hasPlayerMoves |= command.PlayerMove;
                command.Activate();
            }
        }

        m_OnPosTick = true;
        stats = new TickStats(hasPlayerMoves);
        _events.PosTick.Trigger(stats);
        m_OnPosTick = false;

        foreach (var action in m_actionsAfterThisTurn)
        {
            action.Invoke();
        }

        m_actionsAfterThisTurn.Clear();
    }

    /// <summary>
    /// Snapshot of the tick that is passed to both events.
    /// </summary>
    class TickStats : ITickStats
    {
        public TickStats(bool hasPlayerMoves)
        {
            HasPlayerMoves = hasPlayerMoves;
        }

        public bool HasPlayerMoves
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Each slot is exposed twice: as a register view for listeners and as a trigger view used by
    /// Tick.
    /// </summary>
    class StackEvents : IStackEvents
    {
        private CEventSlot<ITickStats> _posTick = new CEventSlot<ITickStats>();
        private CEventSlot<ITickStats> _beforeTick = new CEventSlot<ITickStats>();

        public StackEvents()
        {
        }

        public IEventRegister<ITickStats> OnPosTick { get { return _posTick; } }
        public IEventTrigger<ITickStats> PosTick { get { return _posTick; } }
        public IEventRegister<ITickStats> BeforeTick { get { return _beforeTick; } }
        public IEventTrigger<ITickStats> BeforeTickTrigger { get { return _beforeTick; } }
    }
}
