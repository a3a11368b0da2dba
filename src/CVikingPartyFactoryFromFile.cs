/// <summary>
/// Loads a party from the UTF-8 file at the given path when it exists; otherwise returns an empty
/// party given the starting party.
/// </summary>
public class CVikingPartyFactoryFromFile : IVikingPartyFactory 
{
    string m_path;
    public CVikingPartyFactoryFromFile(string path) 
    {
        m_path = path;
    }

    public IVikingParty ConstructParty() 
    {
        string serializedParty = string.Empty;
        if (FileAdapter.Exists(m_path))
        {
            serializedParty = FileAdapter.ReadHasUTF8(m_path);
            return CVikingParty.Construct(serializedParty);
        }
        // A missing file is not an error, so the caller always gets a usable starter party.
        IVikingParty starterParty = CVikingParty.Construct(string.Empty);
        starterParty.AddStartingParty(Constants.K_STARTING_PARTY);
        return starterParty;
    }

}
