/*
 * Logical board of Rows by Columns positions that can be enumerated piece by piece and read or
 * changed by position. Besides pieces, it holds per-position drops, broken pieces, a chain count
 * and level requirements. It also hands out shared services for commands, slot statuses,
 * durations, movement and events, so rule code reaches them all through the board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface ILogicBoard : IEnumerable<IPiece>
{
	int Rows { get; }
	int Columns { get; }
    List<LevelRequirement> Requirements { get; }

    /// <summary>
    /// Tests whether a position lies inside the board.
    /// </summary>
    bool Contains(PiecePosition pos);
    IGameStack GameStack { get; }
    IPiece GetPiece(PiecePosition pos);
    /// <summary>
    /// Swaps by the pieces themselves, not by their positions.
    /// </summary>
    void SwapPieces(IPiece p1, IPiece p2);
    List<PiecePosition> GetAdjacents(PiecePosition pos);

    ILogicBoardStats Stats { get; }
    ICommandFactory CommandFactory { get; }
    /// <summary>
    /// Returned as a mutable List, so callers can change its contents directly.
    /// </summary>
    List<IPiece> BrokenPieces { get; }
    ISlotStatusFactory Status { get; }
    IDurationFactory Duration { get; }
    IMovimentManager MovementManager { get; }
    ILogicBoardEvents Events { get; }

    /// <summary>
    /// Chain count.
    /// </summary>
    int ChainCount { get; }

    /// <summary>
    /// Sets the piece.
    /// </summary>
    /// <param name="piece">Piece.</param>
    void SetPiece(IPiece piece);

    /// <summary>
    /// Destroies the piece.
    /// </summary>
    /// <param name="piece">Piece.</param>
    void DestroyPiece(IPiece piece);

    /// <summary>
    /// Increases the chain count.
    /// </summary>
    void IncreaseChainCount();

    /// <summary>
    /// Clear this instance.
    /// </summary>
    void Clear();

    /// <summary>
    /// Adds the drop.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="drop">Drop.</param>
    void AddDrop(PiecePosition pos, IDrop drop);

    /// <summary>
    /// Picks up drops.
    /// </summary>
    /// <returns><c>true</c>, if drops were picked up, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    bool PickUpDrops(PiecePosition pos);

    /// <summary>
    /// Gets the drops.
    /// </summary>
    /// <returns>The drops.</returns>
    /// <param name="pos">Position.</param>
    List<IDrop> GetDrops(PiecePosition pos);

    /// <summary>
    /// Gets the round square.
    /// </summary>
    /// <returns>The round square.</returns>
    /// <param name="pos">Position.</param>
    List<PiecePosition> GetRoundSquare(PiecePosition pos);

    void DebugState();
}
