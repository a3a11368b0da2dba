/// <summary>
/// Validity shared by the conditional listeners: IsValid calls the condition on every read, so a
/// listener stops being valid as soon as its condition returns false.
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
