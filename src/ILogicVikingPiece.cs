/// <summary>
/// Hero piece: a board piece with life, energy, attack power and events.
/// </summary>
public interface ILogicVikingPiece : IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece
{
    ILife Life { get; }
	EnergyComponent Energy { get; }
	int AttackPower { get; }
    int CurrentAttackPower { get; }
    IVikingEvents Events { get; }
}
