/*
 * Registration side for piece moves, hero walks and swaps; the derived interface adds Resolve and
 * a debug string.
 */
using System;

public interface IMovimentManager
{
	int PossibleCommands { get; }

	/// <summary>
	/// The callback is optional and defaults to null.
	/// </summary>
	void RegisterMovementInterest(IPiece piece, PiecePosition destination, Action<PiecePosition> AfterMoveCommand = null);
	void RegisterVikingWalkDesire(LogicVikingPiece viking, PiecePosition destination, int repetitions);
	void RegisterSwapInterest(PiecePosition a, PiecePosition b, IEventTrigger<PiecePosition,PiecePosition> afterMoveCommand = null);
}

public interface IRealMovimentManager : IMovimentManager
{
	void Resolve();
	string debug();
}
