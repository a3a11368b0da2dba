/*
 * Keeps one process-wide party in a static field, loaded lazily from partyData.svd under
 * Application.persistentDataPath on first access to Party. Reconstruct can replace it using any
 * factory, and saves write the serialized party back as UTF-8.
 */
using UnityEngine;

public class PartyManager {
    static IVikingParty s_party;

    public PartyManager() { }

    private static string PARTY_DATA_PATH
    {
        get { return Application.persistentDataPath + "/partyData.svd"; }
    }

    public static void Reconstruct(IVikingPartyFactory vikingPartyFactory)
    {
        s_party = vikingPartyFactory.ConstructParty();
    }

    public static IVikingParty Party
    {
        get
        {
            if (s_party == null)
                s_party = new CVikingPartyFactoryFromFile(PARTY_DATA_PATH).ConstructParty();
            return s_party;
        }
    }

    public static void RequestSave()
    {
        SaveManager.RequestPartySave();
    }

    public static void ForceSaveToDisk()
    {
        // The starting party is added before serializing, so the saved data includes it.
        Party.AddStartingParty(Constants.K_STARTING_PARTY);//lazy loading + fallback
        var serialized = Party.Serialize();
        Debug.Log("Save Party to " + PARTY_DATA_PATH + "\n" + serialized);
        FileAdapter.SaveHasUTF8(PARTY_DATA_PATH, serialized);
    }

    public static void ClearProgress()
    {
        if (FileAdapter.Exists(PARTY_DATA_PATH))
            FileAdapter.Delete(PARTY_DATA_PATH);
        // After deleting the save, the default party is built and written straight away, so a file
        // exists again.
        BuildDeafaultParty();
        ForceSaveToDisk();
    }

    public static void BuildDeafaultParty()
    {
        s_party = CVikingParty.Construct(string.Empty);
        Party.AddStartingParty(Constants.K_STARTING_PARTY);
    }

    public static bool CheckDataConsistency()
    {
        var factory = new CVikingPartyFactoryFromFile(PARTY_DATA_PATH);
        var success = true;
        Debug.Log(PARTY_DATA_PATH);

        // A throwaway party is built only to see whether loading throws; s_party is untouched, and
        // a missing file counts as consistent because the factory falls back.
        try
        {
            factory.ConstructParty();
        }
        catch (System.Exception)
        {
            success = false;
        }
        return success;
    }
}
