/// <summary>
/// Game events that are switched on for a level part and switched off again.
/// </summary>
public interface IGameEventsCollection {
    void Activate(ILevelPart part);
    void Deactivate();
}
