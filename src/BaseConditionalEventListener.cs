/// <summary>
/// Validity shared by the conditional listeners: the condition is asked on every read.
/// </summary>
public abstract class BaseConditionalEventListener
{
    protected System.Func<bool> _condition;

    protected BaseConditionalEventListener(System.Func<bool> condition)
    {
        _condition = condition;
    }

    public bool IsValid { get { return _condition(); } }
}
