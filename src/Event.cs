/*
 * Typed event slots for zero to three arguments. Listeners register either as IEventTrigger
 * objects or as Action delegates, which are wrapped in ActionEventCapsule. A slot of arity N keeps
 * its own list plus inner slots for every lower arity. Trigger fires its own listeners first, then
 * the inner slots with the argument list cut down, so a listener with fewer parameters still hears
 * the event. Listeners are walked from last to first, and any that report IsValid false, before or
 * after the call, are removed during the walk. CBindedEvent lets a parameterless trigger sit in a
 * typed listener list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Three-argument slot; IsValid always returns true, so the slot can itself be registered as a
/// listener of another slot.
/// </summary>
public class CEventSlot<T, K, L>: IEventTrigger<T, K, L>, IEventRegister<T, K, L>
{
    /// <summary>
    /// Inner slots for listeners taking the first two arguments, the first argument or none; the
    /// Register overloads route to them by signature.
    /// </summary>
    private CEventSlot _generic = new CEventSlot();
    private CEventSlot<T> _genericT = new CEventSlot<T>();
    private CEventSlot<T, K> _genericTK = new CEventSlot<T, K>();

    private List<IEventTrigger<T, K, L>> _listeners = new List<IEventTrigger<T, K, L>>();

    public bool IsValid { get { return true; } }
 
    public void Trigger(T t, K k, L l)
    {
        // Walking backwards lets RemoveAt drop an entry without skipping the next one, and a
        // listener that turns invalid during its own call is dropped in the same pass. Listeners
        // appended during a call sit past the start index and are not reached until the next
        // Trigger.
        for(int i=_listeners.Count-1; i>=0; i-- )
        {
            IEventTrigger<T,K,L> caller = _listeners[i];
            if (caller.IsValid)
            {
                caller.Trigger(t, k,l);
            }
            if(!caller.IsValid)
            {
                _listeners.RemoveAt(i);
            }
        }

        // Reduced-arity listeners run after full ones, longest first: Trigger(a,b,c) reaches (a,b)
        // listeners, then (a), then ().
        _genericTK.Trigger(t, k);
        _genericT.Trigger(t);
        _generic.Trigger();
    }

    public void Register(IEventTrigger<T, K, L> listener)
    {
        _listeners.Add(listener);
    }

    public void Register(IEventTrigger<T, K> listener)
    {
        _genericTK.Register(listener);
    }

    public void Register(IEventTrigger<T> listener)
    {
        _genericT.Register(listener);
    }

    public void Register(IEventTrigger listener)
    {
        _generic.Register(listener);
    }

    /// <summary>
    /// Each call adds a new capsule, so registering the same Action twice makes it fire twice.
    /// </summary>
    public void Register(Action<T, K, L> listener)
    {
        _listeners.Add(new ActionEventCapsule<T, K, L>(listener));
    }

    public void Register(Action<T, K> listener)
    {
        _genericTK.Register(listener);
    }

    public void Register(Action<T> listener)
    {
        _genericT.Register(listener);
    }

    public void Register(Action listener)
    {
        _generic.Register(listener);
    }

    public bool Unregister(IEventTrigger<T, K, L> listener)
    {
        return _listeners.Remove(listener);
    }

    public bool Unregister(IEventTrigger<T, K> listener)
    {
        return _genericTK.Unregister(listener);
    }

    public bool Unregister(IEventTrigger<T> listener)
    {
        return _genericT.Unregister(listener);
    }

    public bool Unregister(IEventTrigger listener)
    {
        return _generic.Unregister(listener);
    }

    public bool Unregister(Action<T, K, L> listener)
    {
        // Removal builds a new capsule, so it finds a registered one only through
        // ActionEventCapsule's equality; Remove drops the first match and returns false if none is
        // found.
        return _listeners.Remove(new ActionEventCapsule<T, K, L>(listener));
    }

    public bool Unregister(Action<T, K> listener)
    {
        return _genericTK.Unregister(listener);
    }

    public bool Unregister(Action<T> listener)
    {
        return _genericT.Unregister(listener);
    }

    public bool Unregister(Action listener)
    {
        return _generic.Unregister(listener);
    }
}

/// <summary>
/// Parameterless slot, the innermost layer of every typed slot.
/// </summary>
public class CEventSlot : IEventTrigger, IEventRegister
{
    private List<IEventTrigger> _listeners = new List<IEventTrigger>();

    public bool IsValid { get { return true; } }

    public void Trigger()
    {
        for (int i = _listeners.Count - 1; i >= 0; i--)
        {
            IEventTrigger caller = _listeners[i];
            if (caller.IsValid)
            {
                caller.Trigger();
            }
            if (!caller.IsValid)
            {
                _listeners.RemoveAt(i);
            }
        }
    }

    public void Register(IEventTrigger listener)
    {
        _listeners.Add(listener);
    }

    public void Register(Action listener)
    {
        _listeners.Add(new ActionEventCapsule(listener));
    }

    public bool Unregister(IEventTrigger listener)
    {
        return _listeners.Remove(listener);
    }

    public bool Unregister(Action listener)
    {
        return _listeners.Remove(new ActionEventCapsule(listener));
    }
}

/// <summary>
/// One-argument slot; its inner parameterless slot fires after the typed listeners.
/// </summary>
public class CEventSlot<T> : IEventTrigger<T>, IEventRegister<T>
{
    private CEventSlot _generic = new CEventSlot();

    private List<IEventTrigger<T>> _listeners = new List<IEventTrigger<T>>();

    public bool IsValid { get { return true; } }

    public void Trigger(T t)
    {
        for (int i = _listeners.Count - 1; i >= 0; i--)
        {
            IEventTrigger<T> caller = _listeners[i];
            if (caller.IsValid)
            {
                caller.Trigger(t);
            }
            if (!caller.IsValid)
            {
                _listeners.RemoveAt(i);
            }
        }

        _generic.Trigger();
    }

    public void Register(IEventTrigger<T> listener)
    {
        _listeners.Add(listener);
    }

    public void Register(IEventTrigger listener)
    {
        _generic.Register(listener);
    }

    public void Register(Action<T> listener)
    {
        _listeners.Add(new ActionEventCapsule<T>(listener));
    }

    public void Register(Action listener)
    {
        _generic.Register(listener);
    }

    public bool Unregister(IEventTrigger<T> listener)
    {
        return _listeners.Remove(listener);
    }

    public bool Unregister(IEventTrigger listener)
    {
        return _generic.Unregister(listener);
    }

    public bool Unregister(Action<T> listener)
    {
        return _listeners.Remove(new ActionEventCapsule<T>(listener));
    }

    public bool Unregister(Action listener)
    {
        return _generic.Unregister(listener);
    }
}

/// <summary>
/// Two-argument slot; its one-argument inner slot fires after its own listeners, then the
/// parameterless one.
/// </summary>
public class CEventSlot<T, K> : IEventTrigger<T, K>, IEventRegister<T, K>
{
    private CEventSlot _generic = new CEventSlot();
    private CEventSlot<T> _genericT = new CEventSlot<T>();

    private List<IEventTrigger<T, K>> _listeners = new List<IEventTrigger<T, K>>();

    public bool IsValid { get { return true; } }

    public void Trigger(T t, K k)
    {
        for (int i = _listeners.Count - 1; i >= 0; i--)
        {
            IEventTrigger<T, K> caller = _listeners[i];
            if (caller.IsValid)
            {
                caller.Trigger(t, k);
            }
            if (!caller.IsValid)
            {
                _listeners.RemoveAt(i);
            }
        }

        _genericT.Trigger(t);
        _generic.Trigger();
    }

    public void Register(IEventTrigger<T, K> listener)
    {
        _listeners.Add(listener);
    }

    public void Register(IEventTrigger<T> listener)
    {
        _genericT.Register(listener);
    }

    public void Register(IEventTrigger listener)
    {
        _generic.Register(listener);
    }

    public void Register(Action<T, K> listener)
    {
        _listeners.Add(new ActionEventCapsule<T, K>(listener));
    }

    public void Register(Action<T> listener)
    {
        _genericT.Register(listener);
    }

    public void Register(Action listener)
    {
        _generic.Register(listener);
    }

    public bool Unregister(IEventTrigger<T, K> listener)
    {
        return _listeners.Remove(listener);
    }

    public bool Unregister(IEventTrigger<T> listener)
    {
        return _genericT.Unregister(listener);
    }

    public bool Unregister(IEventTrigger listener)
    {
        return _generic.Unregister(listener);
    }

    public bool Unregister(Action<T, K> listener)
    {
        return _listeners.Remove(new ActionEventCapsule<T, K>(listener));
    }

    public bool Unregister(Action<T> listener)
    {
        return _genericT.Unregister(listener);
    }

    public bool Unregister(Action listener)
    {
        return _generic.Unregister(listener);
    }
}

/// <summary>
/// Lets a parameterless trigger stand where a one-argument listener is required, dropping the
/// value. IsValid always returns true, so a slot never prunes it.
/// </summary>
public class CBindedEvent<T> : IEventTrigger<T>
{
    IEventTrigger m_binded;

    public CBindedEvent(IEventTrigger binded)
    {
        m_binded = binded;
    }

    bool IEventTrigger<T>.IsValid { get { return true; } }

    public void Trigger(T val)
    {
        m_binded.Trigger();
    }
}

/// <summary>
/// Same adapter for two-argument lists; both values are ignored.
/// </summary>
public class CBindedEvent<T,K> : IEventTrigger<T, K>
{
    IEventTrigger m_binded;

    public CBindedEvent(IEventTrigger binded)
    {
        m_binded = binded;
    }

    bool IEventTrigger<T, K>.IsValid { get { return true; } }

    public void Trigger(T val, K val2)
    {
        m_binded.Trigger();
    }
}
