/// <summary>
/// Parameterless events raised for four hero traits.
/// </summary>
public interface IVikingTraitEvents
{
    IEventRegister Lucky { get; }
    IEventRegister Violent { get; }
    IEventRegister Vampire { get; }
    IEventRegister Destined { get; }
}
