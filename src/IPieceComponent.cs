/// <summary>
/// Attachable piece behavior that connects to a compatible piece and reports connection changes.
/// </summary>
public interface IPieceComponent
{
    bool IsCompatible(IPiece p);

	void Connect(IPiece p);
	void Disconnect();

	IPiece ConnectedPiece { get; }

    IEventRegister<IPiece> OnDisconnection { get; }
    IEventRegister<IPiece> OnConnection { get; }
}
