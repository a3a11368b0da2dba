/// <summary>
/// A Semaphore read the other way round: Requested is true while some object holds a request.
/// </summary>
public class ReverseSemaphore : IReverseSemaphore
{
    private Semaphore _requests = new Semaphore();

    private CEventSlot<bool> _onStateChange = new CEventSlot<bool>();

    public ReverseSemaphore()
    {
        _requests.OnStateChange.Register(free => _onStateChange.Trigger(!free));
    }

    public bool Requested { get { return !_requests.Free; } }

    public IEventRegister OnRequest { get { return _requests.OnBlock; } }
    public IEventRegister OnIgnore { get { return _requests.OnRelease; } }
    public IEventRegister<bool> OnStateChange { get { return _onStateChange; } }

    public void Request(object obj)
    {
        _requests.Block(obj);
    }

    public void RequestButDoNotIncrease(object obj)
    {
        _requests.BlockButDoNotIncrease(obj);
    }

    public void RemoveRequest(object obj)
    {
        _requests.Release(obj);
    }
}
