/// <summary>
/// Gives callers access to the energy component a piece carries.
/// </summary>
public interface ILogicSpellPiece
{
    EnergyComponent Energy { get; }
}
