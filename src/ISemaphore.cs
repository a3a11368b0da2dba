/// Simple abstraction to handle blocking/releasing via cross-script requests.
public interface ISemaphore
{
    /// <summary>
    /// Each call passes the object that makes the request.
    /// </summary>
    void Block(object obj);
    void BlockButDoNotIncrease(object obj);
    void Release(object obj);

    /// <summary>
    /// IPiece.CanAttack exposes one of these, and Free is its readable state.
    /// </summary>
    bool Free { get; }

    IEventRegister OnBlock { get; }
    IEventRegister OnRelease { get; }

    IEventRegister<bool> OnStateChange { get; }
}
