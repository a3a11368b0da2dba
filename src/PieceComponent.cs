/*
 * Lets behaviour objects be attached to pieces. BasePieceComponent keeps track of the one piece a
 * component is connected to and registers itself in that piece's container. PieceComponent<T>
 * restricts a component to pieces of type T and casts before calling the typed hooks.
 * PieceComponentContainer stores at most one component per type-argument key. Its Add and Remove
 * drive the component's Connect and Disconnect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sealed overrides cast to T, which only succeeds because Connect rejects pieces for which
/// IsCompatible is false.
/// </summary>
public abstract class PieceComponent<T> : BasePieceComponent where T : IPiece
{
    public override bool IsCompatible(IPiece p)
    {
        return p is T;
    }

    protected sealed override void ExecuteConnection(IPiece p)
    {
        ExecuteConnection((T) p);
    }

    protected sealed override void ExecuteDisconnection(IPiece p)
    {
        ExecuteDisconnection((T) p);
    }

    protected abstract void ExecuteConnection(T p);

    protected abstract void ExecuteDisconnection(T p);
}

public abstract class BasePieceComponent : IPieceComponent
{
    private IPiece _connectedPiece;

    protected abstract void ExecuteConnection(IPiece p);

    protected abstract void ExecuteDisconnection(IPiece p);

    readonly CEventSlot<IPiece> _disconnect = new CEventSlot<IPiece>();
    readonly CEventSlot<IPiece> _connect = new CEventSlot<IPiece>();

    public IEventRegister<IPiece> OnDisconnection
    {
        get { return _disconnect; }
    }

    public IEventRegister<IPiece> OnConnection
    {
        get { return _connect; }
    }

    public IPiece ConnectedPiece
    {
        get { return _connectedPiece; }
    }

    public virtual bool IsCompatible(IPiece p)
    {
        return true;
    }

    /// <summary>
    /// Does nothing for null, for the piece already connected, or for an incompatible piece. A
    /// component connected elsewhere is disconnected first, so it belongs to one piece at a time.
    /// </summary>
    public void Connect(IPiece p)
    {
        if (p == null || p == _connectedPiece || !IsCompatible(p))
        {
            return;
        }

        if (_connectedPiece != null)
        {
            Disconnect();
        }

        // Set before registering with the container: when the container's Add calls Connect back,
        // the same-piece check ends that nested call.
        _connectedPiece = p;
        p.Components.Add(this);
        ExecuteConnection(p);
        _connect.Trigger(p);
    }

    public void Disconnect()
    {
        IPiece p = _connectedPiece;
        if (p == null)
        {
            return;
        }

        // Cleared first so that if the container's Remove calls Disconnect again, the null check
        // ends that call.
        _connectedPiece = null;
        p.Components.Remove(this);

        ExecuteDisconnection(p);

        _disconnect.Trigger(p);
    }
}

public class PieceComponentContainer : IPieceComponentContainer
{
    private readonly IPiece _piece;

    /// <summary>
    /// Keyed by the compile-time type argument, not the runtime type, so a component must be looked
    /// up or removed with the same T it was added with.
    /// </summary>
    readonly Dictionary<Type, IPieceComponent> _components = new Dictionary<Type, IPieceComponent>();

    public PieceComponentContainer(IPiece piece)
    {
        _piece = piece;
    }

    public bool Contains<T>() where T : IPieceComponent
    {
        return _components.ContainsKey(typeof(T));
    }

    public bool Add<T>() where T : IPieceComponent, new()
    {
        return Add(new T());
    }

    /// <summary>
    /// Refuses duplicates of the same key and incompatible components. It stores the component
    /// before connecting it so the component's call back into Add finds nothing left to do.
    /// </summary>
    public bool Add<T>(T t) where T : IPieceComponent
    {
        if (Contains<T>())
        {
            return false;
        }

        if (!t.IsCompatible(_piece))
        {
            return false;
        }
        
        Debug.Log("Add "+typeof(T) + " to "+_piece);
        _components.Add(typeof(T), t);
        t.Connect(_piece);
        
        return true;
    }

    public bool Remove<T>() where T : IPieceComponent
    {
        IPieceComponent component;
        if (!_components.TryGetValue(typeof(T), out component))
        {
            return false;
        }

        return Remove((T) component);
    }

    public bool Remove<T>(T t) where T : IPieceComponent
    {
        IPieceComponent component;
        if (!_components.TryGetValue(typeof(T), out component))
        {
            return false;
        }

        // Removes only the exact stored instance; another object of the same type leaves the
        // container unchanged.
        if (!t.Equals(component))
        {
            return false;
        }

        _components.Remove(typeof(T));
        component.Disconnect();

        return true;
    }

    /// <summary>
    /// When nothing is stored under T, the value stays null, so a class type T yields null.
    /// </summary>
    public T Get<T>() where T : IPieceComponent
    {
        IPieceComponent value;
        _components.TryGetValue(typeof(T), out value);
        return (T) value;
    }
}
