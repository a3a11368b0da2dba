/// <summary>
/// A quest that tracks Progress out of Total, with rewards, start and stop, and run registration.
/// </summary>
public interface IQuest 
{
    bool IsCompleted { get; }

    IRewardCollection Rewards { get; }

    string CodeName { get; }
    string Description { get; }
    int Progress { get; }
    int Total { get; }

    bool Started { get; }
    
    void Start();
    void RegisterRun(IRun run);
    void UnregisterRun(IRun run);
    void Stop();
}
