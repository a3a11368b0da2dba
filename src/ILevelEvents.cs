/// <summary>
/// Level lifecycle events, plus part cleared and part changed events carrying the part and an int.
/// </summary>
public interface ILevelEvents {
	IEventRegister OnComplete { get; }
	IEventRegister OnStart { get; }
	IEventRegister OnFinish { get; }
	IEventRegister<ILevelPart, int> OnPartCleared{ get; }
	IEventRegister<ILevelPart, int> OnPartChanged{ get; }
}
