/*
 * Listener registration interfaces in four arities. Each accepts either an IEventTrigger object or
 * a delegate, and each Unregister returns a bool.
 */
using System;

public interface IEventRegister {
	void Register(IEventTrigger listener);
	bool Unregister(IEventTrigger listener);
	void Register(Action listener);
	bool Unregister(Action listener);
}
/// <summary>
/// Each generic level inherits the lower-arity Register forms, so a parameterless or shorter
/// listener can subscribe to an event that carries more arguments.
/// </summary>
public interface IEventRegister<T>:IEventRegister {
	void Register(IEventTrigger<T> listener);
	bool Unregister(IEventTrigger<T> listener);
	void Register(Action<T> listener);
	bool Unregister(Action<T> listener);
}
public interface IEventRegister<T,K>:IEventRegister<T>, IEventRegister {
	void Register(IEventTrigger<T,K> listener);
	bool Unregister(IEventTrigger<T,K> listener);
	void Register(Action<T,K> listener);
	bool Unregister(Action<T,K> listener);
}
/// <summary>
/// The three-argument form lists IEventRegister&lt;T&gt; and IEventRegister again, which
/// IEventRegister&lt;T,K&gt; already brings in; in C# that repetition adds nothing.
/// </summary>
public interface IEventRegister<T,K,L>:IEventRegister<T,K>, IEventRegister<T>, IEventRegister {
	void Register(IEventTrigger<T,K,L> listener);
	bool Unregister(IEventTrigger<T,K,L> listener);
	void Register(Action<T,K,L> listener);
	bool Unregister(Action<T,K,L> listener);
}
