/// <summary>
/// One play of a level: its current part and board, selection and party events, grouped run and
/// game events, and a way to extend the timer by a number of seconds.
/// </summary>
public interface IRun
{
    ILevel Level { get; }
    ILevelPart CurrentPart { get; }

    ILogicBoard Board { get; }

    IEventRegister<IPiece> OnSelection { get; }
    IEventRegister OnPartyDestruction { get; }
    IEventRegister OnPartyRessurection { get; }
    IEventRegister<uint> AllPiecesCleared { get; }
    IEventRegister<PiecePosition> MonsterExplosion { get; }
    IEventRegister<IPiece> OnDescriptionRequest { get; }

    IRunEvents Events { get; }
    IGameEvents GameEventsRelay { get; }

    void IncreaseTimer(float seconds);
}
