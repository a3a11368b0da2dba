/// <summary>
/// A basic condition.
/// Used to check if some criteria is met.
/// In a game aspect it is used to determine level success, rank conditions, etc...
/// </summary>
public interface ICondition {
    /// <summary>
    /// Gets a value indicating whether this instance either a goal or a requisite.
    /// Used to differentiate a complete from a completable state. 
    /// </summary>
    /// <value><c>true</c> if this instance is a goal; otherwise, <c>false</c>.</value>
    bool IsActive { get; }

    /// <summary>
    /// Gets the progress of the condition.
    /// </summary>
    /// <value><c>true</c> if this instance results true; otherwise, <c>false</c>.</value>
    bool Completed { get; }

    IEventRegister OnProgressChanged {
        get;
    }

    /// <summary>
    /// Gets the explanation code based on current progress.
    /// Best used for indicating to the player what is the current objective.
    /// </summary>
    /// <value>The explanation code.</value>
    string ExplanationCode { get; }

    /// <summary>
    /// Gets the progress code based on current progress.
    /// Best used for indicating to the player the current progress for an objective.
    /// </summary>
    /// <value>The progress code.</value>
    string ProgressCode { get; }

    /// <summary>
    /// Init the condition. This should setup any feedback or listener needed.
    /// </summary>
    void Init(IRun run);

    /// <summary>
    /// Unload the condition. This should finish all listener and interactions.
    /// </summary>
    void Finish();

    /// <summary>
    /// "Saves" a snapshot of the current progress.
    /// Best used when saving the progress into a well known signe which may ocasionally
    /// rewind the condition's progress.
    /// </summary>
    void TakeSnapshot();

    /// <summary>
    /// Rewinds to the point of the last snapshot.
    /// The snapshot only saves progress and nothing else, so listeneres should be preserved.
    /// Use only when you are already Init(run) and want a save and rewind point+
    /// </summary>
    void RevertToSnapshot();

    /// <summary>
    /// Resets the current progress and snapshot failures.
    /// </summary>
    void Reset();

}
