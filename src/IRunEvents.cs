/// <summary>
/// Run events for stage finish, level failure or completion, part begin and end with an int, stage
/// building, and hero finish.
/// </summary>
public interface IRunEvents
{
    IEventRegister<ILevel> OnStageFinish { get; }
    IEventRegister<ILevel> OnLevelFail { get; }
    IEventRegister<ILevel> OnLevelCompleted { get; }
    IEventRegister<ILevelPart, int> OnPartBegin { get; }
    IEventRegister<ILevelPart, int> OnPartEnd { get; }
    IEventRegister<ILevelPart> BeforeBuildStage { get; }
    IEventRegister<ILogicBoard> AfterBuildStage { get; }
    IEventRegister<IPiece> BeforeVikingFinish { get; }
}
