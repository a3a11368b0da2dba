/// <summary>
/// Gives callers access to the life component a piece carries.
/// </summary>
public interface ILogicLifePiece
{
	ILifeComponent Life { get; }
}
