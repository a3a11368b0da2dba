/// <summary>
/// Anything that reports its current position on the board.
/// </summary>
public interface IPositionProvider
{
	PiecePosition Position { get; }
}
