/// <summary>
/// Duration with an explicit Start and a started flag.
/// </summary>
public interface IStartableDuration : IDuration
{
    bool IsStarted { get; }
    void Start();
}
