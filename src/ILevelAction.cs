/// <summary>
/// An action with start, stop and destroy, a playing flag, and a flag for repeating on retry.
/// </summary>
public interface ILevelAction {
	bool isPlaying { get; }
    bool RepeatOnRetry { get; }

    void Start();
    void Stop();
    void Destroy();
}
