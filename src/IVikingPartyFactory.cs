/// <summary>
/// Builds a new hero party instance.
/// </summary>
public interface IVikingPartyFactory
{
    IVikingParty ConstructParty();
}
