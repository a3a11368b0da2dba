/// <summary>
/// An object that can be told to expire.
/// </summary>
public interface IExpirableTrigger {
    void Expire();
}
