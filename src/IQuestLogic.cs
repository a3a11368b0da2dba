/// <summary>
/// Like IQuest but without rewards; adds persistent quest data to read and restore, and a
/// completion event.
/// </summary>
public interface IQuestLogic
{
    IEventRegister OnCompletion { get; }

    QuestPersistentData Persistency { get; }
    void SetPersistentData(QuestPersistentData data);

    string CodeName { get; }
    string Description { get; }
    int Progress { get; }
    int Total { get; }
    bool IsCompleted { get; }

    void RegisterRun(IRun run);
    void UnregisterRun(IRun run);

    void Start();
    void Stop();
}
