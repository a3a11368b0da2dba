public interface IFailCondition {
    /// <summary>
    /// Gets a value indicating whether this instance will notify a failed state. This is akin to a safety goal;
    /// (A post condition in CS terms)
    /// </summary>
    /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
    bool IsActive { get; }

    /// <summary>
    /// Gets the progress of the condition.
    /// </summary>
    /// <value><c>true</c> if this instance results true; otherwise, <c>false</c>.</value>
    bool Fail { get; }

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
}
