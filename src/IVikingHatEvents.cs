/// <summary>
/// Parameterless events for three hat effects.
/// </summary>
public interface IVikingHatEvents
{
    IEventRegister AegirHerald { get; }
    IEventRegister IronDevil { get; }
    IEventRegister MasterChef { get; }
}
