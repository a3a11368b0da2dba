/// <summary>
/// Board piece that raises an event on each walk step.
/// </summary>
public interface IWalkablePiece : IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece
{
	IEventRegister OnWalkStep { get; }
}
