using UnityEngine;

public static class NotificationSystem
{
    static EventSlot<string> _notification = new EventSlot<string>();
    static EventSlot _clear = new EventSlot();

    public static IEventRegister<string> OnNotify { get { return _notification; } }

    public static IEventRegister OnClear { get { return _clear; } }

    public static void Notify(string message)
    {
        _notification.Trigger(message);
    }

    public static void Clear()
    {
        _clear.Trigger();
    }
}
