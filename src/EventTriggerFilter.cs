/// <summary>
/// Lets a trigger without arguments listen to an event that passes one.
/// </summary>
public class EventTriggerFilter<T> : IEventTrigger<T>
{
    private IEventTrigger _trigger;

    public EventTriggerFilter(IEventTrigger trigger)
    {
        _trigger = trigger;
    }

    public void Trigger(T t)
    {
        _trigger.Trigger();
    }

    public bool IsValid { get { return _trigger.IsValid; } }
}
