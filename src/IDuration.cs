/// <summary>
/// A lapse that can expire on its own or be forced, with an expiration event.
/// </summary>
public interface IDuration {
    IEventRegister OnExpiration { get; }
    bool IsExpired { get; }  
    string SuccinctTextCode { get; }
    void ForceExpiration();
}
