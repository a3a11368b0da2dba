/*
 * Broadcast registers where an action can be bound globally, or to a key of type T, K or both.
 */
using System;

public interface IBroadEventRegister {
	void Register(Action act);
	bool Unregister(Action act);
}
public interface IBroadEventRegister<T>:IBroadEventRegister {
	void Register(T t, Action act);
	bool Unregister(T t, Action act);
}
/// <summary>
/// The two-key form also accepts the K key alone, next to T alone from its base interface.
/// </summary>
public interface IBroadEventRegister<T,K>:IBroadEventRegister, IBroadEventRegister<T> {
	void Register(T t, K k, Action act);
	void Register(K k, Action act);
	bool Unregister(T t, K k, Action act);
	bool Unregister(K k, Action act);
}
