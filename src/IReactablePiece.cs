/// <summary>
/// Piece that decides whether it will react to an aggressor, then reacts.
/// </summary>
public interface IReactablePiece : IPositionProvider
{
	PiecePosition Position { get; }

	bool WillReact(IPiece aggressor);
	void React(IPiece aggressor);
} 
