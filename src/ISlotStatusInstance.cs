/// <summary>
/// Binds a slot status to its position and duration.
/// </summary>
public interface ISlotStatusInstance
{
    PiecePosition Position { get; }
    ISlotStatus Status { get; }
    IDuration Duration { get; }
}
