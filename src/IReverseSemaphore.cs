/// <summary>
/// Per-object request tracking, with a Requested flag and request, ignore and state-change events.
/// </summary>
public interface IReverseSemaphore
{
    void Request(object obj);
    void RequestButDoNotIncrease(object obj);
    void RemoveRequest(object obj);

	bool Requested { get; }

    IEventRegister OnRequest { get; }
    IEventRegister OnIgnore { get; }

    IEventRegister<bool> OnStateChange { get; }
}
