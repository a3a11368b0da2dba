/// <summary>
/// The read side of life: alive flag, current and max life, and hit, heal and death events.
/// </summary>
public interface ILifeComponent {
    bool IsAlive { get; }
    int CurrentLife { get; }
    int MaxLife { get; }

    IEventRegister<int> OnHitTaken { get; }
    IEventRegister<int> OnHeal { get; }
    IEventRegister OnDeath { get; }
}
