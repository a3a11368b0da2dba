/// <summary>
/// Events raised before and after each game stack tick.
/// </summary>
public interface IStackEvents
{
    IEventRegister<ITickStats> BeforeTick { get; }
    IEventRegister<ITickStats> OnPosTick { get; }
}
