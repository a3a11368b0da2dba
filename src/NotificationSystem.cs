/*
 * Static hub that passes notification messages to OnNotify handlers and clear requests to OnClear
 * handlers. Nothing is stored here, so a message sent with no listener is lost.
 */
using UnityEngine;

public static class NotificationSystem
{
    static CEventSlot<string> _notification = new CEventSlot<string>();
    static CEventSlot _clear = new CEventSlot();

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
