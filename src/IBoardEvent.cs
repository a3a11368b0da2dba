/// <summary>
/// Lets a level event be registered against a level part and unregistered later.
/// </summary>
public interface IBoardEvent {
	void Register(ILevelEvent ev, ILevelPart part);    
	void Unregister(ILevelEvent ev);
}
