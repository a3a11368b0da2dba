/// <summary>
/// A level event triggered by a board event and activated or deactivated per level part.
/// </summary>
public interface ILevelEvent {
    void Trigger(IBoardEvent ev);
    bool Activate(ILevelPart partData);
    bool Deactivate();
}
