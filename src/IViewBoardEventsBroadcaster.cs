/// <summary>
/// View-side board events: broadcast begin, end and tick registers, plain begin and end events, and
/// a hero-finish event. It also has TriggerBossDeath alongside the OnBossRealDeath event.
/// </summary>
public interface IViewBoardEventsBroadcaster
{
    IBroadEventRegister BeginEvent { get; }
    IBroadEventRegister EndEvent { get; }
    IBroadEventRegister TickEvent { get; }

    IEventRegister AfterBegin { get; }
    IEventRegister NewBegin { get; }
    IEventRegister NewEnd { get; }
    IEventRegister<IPiece> BeforeVikingFinish { get; }

    //This is only triggered after the boss NewEnd
    // Keep in mind it will not trigger if you must defeat the boss
    // but he will appear in the end again.
    IEventRegister OnBossRealDeath { get; }

    void TriggerBossDeath();
}
