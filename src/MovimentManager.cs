/*
 * Collects a turn's movement requests and turns them into commands on the board's game stack in
 * one Resolve call. The three kinds of request (cell swaps, piece moves keyed by the piece's
 * current cell, and viking walks) are held until Resolve. Resolve builds a grid of empty cells and
 * applies swaps first. It then settles moves so that a piece can follow one that leaves its
 * target, and last queues walks only onto cells that are still empty. All three collections are
 * cleared afterwards, so each request is used once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MovimentManager : IMovimentManager, IRealMovimentManager {

    private ILogicBoard Board;
    private Func<LogicVikingPiece, PiecePosition, int, CCommand> WalkCommandCreator;
    private Func<IPiece, PiecePosition, PiecePosition, CCommand> SwapCommandCreator;
    /// <summary>
    /// Keyed by the moving piece's cell, so each cell holds at most one pending move, and a second
    /// request from the same cell makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<PiecePosition, MovementDesire> m_desires = new Dictionary<PiecePosition, MovementDesire>();
    private List<VikingWalkDesire> m_walks = new List<VikingWalkDesire>();


    class MovementDesire
    {
        public MovementDesire(IPiece piece, PiecePosition destination, Action<PiecePosition> afterMoveCommand = null)
        {
            Piece = piece;
            Destination = destination;
            AfterMoveCommand = afterMoveCommand;
        }

        public IPiece Piece { get; set; }
        public PiecePosition Destination { get; set; }
        public Action<PiecePosition> AfterMoveCommand { get; set; }
        public bool Resolved { get; set; }
    }

    class SwapDesire {
        public SwapDesire(PiecePosition a, PiecePosition b, IEventTrigger<PiecePosition, PiecePosition> tigger)
        {
            AfterMoveCommand = tigger;
            A = a;
            B = b;            
        }

        public PiecePosition A { get; set; }
        public PiecePosition B { get; set; }
        public IEventTrigger<PiecePosition, PiecePosition> AfterMoveCommand { get; set; }
    }

    List<SwapDesire> _swaps = new List<SwapDesire>();

    public MovimentManager(ILogicBoard board, Func<LogicVikingPiece, PiecePosition, int, CCommand> walkCommandCreator, Func<IPiece, PiecePosition, PiecePosition, CCommand> swapCommandCreator)
    {
        Board = board;
        WalkCommandCreator = walkCommandCreator;
        SwapCommandCreator = swapCommandCreator;
    }

    public int PossibleCommands
    {
        get
        {
            return m_desires.Count + m_walks.Count + _swaps.Count;
        }
    }

    public void Resolve()
    {
        // true marks an empty cell. The grid is updated as each swap and move is planned, so later
        // checks see the board as it will be after them.
        bool[,] simulation = new bool[Board.Columns, Board.Rows];

        for (int i = 0; i < Board.Columns; i++)
        {
            for (int j = 0; j < Board.Rows; j++)
            {
                var pos = new PiecePosition(i ,j);
                var piece = Board.GetPiece(pos);
				simulation [i, j] = piece.IsEmpty;
            }
        }

        foreach (var swapDesire in _swaps)
        {
            // A swap exchanges the two cells' empty flags and is queued unconditionally, before
            // any move is considered.
            var temp = simulation[swapDesire.A.X, swapDesire.A.Y];
            simulation[swapDesire.A.X, swapDesire.A.Y] = simulation[swapDesire.B.X, swapDesire.B.Y];
            simulation[swapDesire.B.X, swapDesire.B.Y] = temp;

            var command = SwapCommandCreator(Board.GetPiece(swapDesire.A), swapDesire.A, swapDesire.B);
            Board.GameStack.AddCommand(command);
            if (swapDesire.AfterMoveCommand != null) {
                swapDesire.AfterMoveCommand.Trigger(swapDesire.A, swapDesire.B);
            }
        }
        _swaps.Clear();

        // Each pass resolves one remaining desire, and the inner Resolve removes it, and any
        // desire it follows, from the dictionary first, so the loop always shrinks and ends.
        while (m_desires.Count > 0) {
            var desire = m_desires.First();
            Resolve(desire.Value, simulation);            
        }
        m_desires.Clear();



		foreach(var walk in m_walks) {
            // Walks do not mark their destination as taken in the grid. A walk is dropped when its
            // destination holds a piece after the swaps and moves.
            bool destinationIsFree = simulation[walk.Destination.X, walk.Destination.Y];
			if(destinationIsFree) {
                var command = WalkCommandCreator(walk.Piece, walk.Destination, walk.Steps);
				Board.GameStack.AddCommand(command);
			}
		}
		m_walks.Clear();
    }

    void Resolve(MovementDesire desire, bool[,] simulation)
    {
        // Removing the desire before following the chain stops a cycle from recursing forever. For
        // moves A→B and B→A, the lookup at A finds nothing, so neither piece moves.
        m_desires.Remove(desire.Piece.Position);
        if (simulation[desire.Destination.X, desire.Destination.Y])
        {// is or became free
            Effetivate(desire, simulation);
        }
		else
		{
			MovementDesire childrenDesire;
			// If the blocking cell's piece has its own pending move, that move is resolved first.
			// For a chain A→B→C with C empty, B moves into C, B becomes empty, and A then moves
			// into B.
			if(m_desires.TryGetValue(desire.Destination, out childrenDesire))
            {
                Resolve(childrenDesire, simulation);

                //oh, did it resolved?
                if (simulation[desire.Destination.X, desire.Destination.Y])
                {
                    Effetivate(desire, simulation);
                }
            }
		}

    }

    void Effetivate(MovementDesire desire, bool[,] simulation)
    {
        // Exchanging the flags marks the destination taken and the origin empty, so a move waiting
        // on this origin can now succeed.
        var temp = simulation[desire.Destination.X, desire.Destination.Y];
        simulation[desire.Destination.X, desire.Destination.Y] = simulation[desire.Piece.Position.X, desire.Piece.Position.Y];
        simulation[desire.Piece.Position.X, desire.Piece.Position.Y] = temp;

        var command = SwapCommandCreator(desire.Piece, desire.Piece.Position, desire.Destination);
        Board.GameStack.AddCommand(command);
        desire.Resolved = true;
        if (desire.AfterMoveCommand != null) {
            desire.AfterMoveCommand(desire.Destination);
        }
    }


    public void RegisterSwapInterest(PiecePosition a, PiecePosition b, IEventTrigger<PiecePosition,PiecePosition> afterMoveCommand = null)
    {
        // A swap of a cell with itself is dropped.
        if(a.Equals(b)) return;
        var desireA = new SwapDesire(a, b, afterMoveCommand);
        _swaps.Add(desireA);
    }

    public void RegisterMovementInterest(IPiece piece, PiecePosition destination) {
        // A move onto the piece's own cell is dropped.
        if(piece.Position.Equals(destination)) return;     
        var desire = new MovementDesire(piece, destination);
        m_desires.Add(piece.Position, desire);
    }

    public void RegisterMovementInterest(IPiece piece, PiecePosition destination, Action<PiecePosition> AfterMoveCommand = null)
    {
        if(piece.Position.Equals(destination)) return;     
        var desire = new MovementDesire(piece, destination, AfterMoveCommand);
        m_desires.Add(piece.Position, desire);
    }
	class VikingWalkDesire
	{
		public VikingWalkDesire(LogicVikingPiece piece, PiecePosition destination, int steps)
		{
			Destination = destination;
			Piece = piece;
			Steps = steps;
		}

		public LogicVikingPiece Piece { get; set; }
		public PiecePosition Destination { get; set; }
		public int Steps { get; set; }
	}

	public void RegisterVikingWalkDesire (LogicVikingPiece viking, PiecePosition destination, int steps)
	{
		// Walks are not checked when registered; the destination check happens in Resolve.
		var desire = new VikingWalkDesire (viking, destination, steps);
		m_walks.Add (desire);
	}

    public string debug() {
        string result = "walks = { " + string.Join(",", m_walks.Select(walk => walk.Piece.Position.ToString() + "->" + walk.Destination.ToString()).ToArray()) + " }";
        result += " moviments = { " + string.Join(",", m_desires.Select(desires => desires.Key.ToString() + "->" + desires.Value.Destination.ToString()).ToArray()) + " }";
        result +=" swaps = { " + string.Join(",", _swaps.Select(swap => swap.A.ToString() + "->" + swap.B.ToString()).ToArray()) + " }";
        return result;
    }
}
