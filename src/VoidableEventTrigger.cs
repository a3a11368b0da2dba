/// <summary>
/// An event trigger that can be voided: the slots it is registered on then drop it.
/// </summary>
public class VoidableEventTrigger<T> : IEventTrigger<T>
{
    private System.Action<T> _callback;
    private bool _valid = true;

    public VoidableEventTrigger(System.Action<T> callback)
    {
        _callback = callback;
    }

    public void Void()
    {
        _valid = false;
    }

    public void Trigger(T t)
    {
        if (_valid)
        {
            _callback(t);
        }
    }

    public bool IsValid { get { return _valid; } }
}
