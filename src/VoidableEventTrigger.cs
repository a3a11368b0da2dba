/// <summary>
/// An event trigger that can be voided. After Void() is called, IsValid returns false, so the
/// slots it is registered on drop it, and the callback is not called again.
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
