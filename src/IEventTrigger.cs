/// <summary>
/// Callback objects in zero to three argument forms, each reporting IsValid. The generic forms do
/// not inherit the parameterless one.
/// </summary>
public interface IEventTrigger {
    void Trigger();
    bool IsValid { get; }
}
public interface IEventTrigger<T> {
    void Trigger(T t);
    bool IsValid { get; }
}
public interface IEventTrigger<T, K> {
    void Trigger(T t, K k);
    bool IsValid { get; }
}
public interface IEventTrigger<T, K, L> {
    void Trigger(T t, K k, L l);
    bool IsValid { get; }
}
