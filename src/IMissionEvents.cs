/// <summary>
/// Listen-only mission events; the stage events also pass an int stage.
/// </summary>
public interface IMissionEvents
{
    IEventRegister<IMission> OnStart { get; }
    IEventRegister<IMission> OnFinish { get; }
    IEventRegister<IMission, int> OnStageChanged { get; }
    IEventRegister<IMission, int > OnStageCleared { get; }
}
