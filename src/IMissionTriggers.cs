/// <summary>
/// Firing side of IMissionEvents, handed to a mission when it starts.
/// </summary>
public interface IMissionTriggers
{
	IEventTrigger<IMission> Start { get; }
	IEventTrigger<IMission> Finish { get; }
	IEventTrigger<IMission, int> StageChanged { get; }
	IEventTrigger<IMission, int> StageCleared { get; }
}
