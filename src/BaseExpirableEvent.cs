/// <summary>
/// Validity shared by the expirable triggers: valid until Expire() is called.
/// </summary>
public abstract class BaseExpirableEvent
{
    private bool _expired = false;

    public bool IsValid { get { return !_expired; } }

    public void Expire()
    {
        _expired = true;
    }
}
