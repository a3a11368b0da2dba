/*
 * Scores a finished Valhalla run and uploads it to a GOG Galaxy leaderboard, with the party packed
 * into the entry details. UpdateScore(rank, parts, xp) reads the five party slots, packs each
 * viking into an int with CodeViking, and counts the dead ones for CalculateScore. Init must
 * succeed first: it issues the Galaxy requests and creates the listener singletons, whose
 * callbacks record which leaderboards were found. GogLeaderboardListener later fetches entries for
 * the player and the friends cached by GogFriendListListener. It merges those entries with fixed
 * fake scores into the rows shown by LeaderboardUI.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Galaxy.Api;

public class LeaderboardManager
{
    public const string K_VALHALLA_LEADERBOARD = "valhalla";

    /// <summary>
    /// Radices for packing one viking into an int in CodeViking and DecodeViking. Each field must
    /// stay below its radix, or it carries into the neighbouring field.
    /// </summary>
    public const int VIKINGS = 100;
    public const int TRAITS = 50;
    public const int HATS = 50;
    public const int UPGRADES = 4096;

    /// <summary>
    /// Set only by Init after a successful GOG login; UpdateScore does nothing without it.
    /// </summary>
    static bool s_initialized = false;

    public static bool Initialized
    {
        get
        {
            return s_initialized;
        }
    }

    /// <summary>
    /// Rank adds 2000 each, parts subtract 200 each, every full 1000 xp adds 1, and each death
    /// subtracts 100. For example, rank 3, parts 2, xp 25000 and 1 death give 6000 - 400 + 25 - 100
    /// = 5525.
    /// </summary>
    public static int CalculateScore(int rank, int parts, int xp, int deaths)
    {
        int score = 0;
        score += 2000 * rank;
        score += -200 * parts;
        score += xp / 1000;
        score += -100 * deaths;


        // Negative totals are clamped to 0.
        return Mathf.Max(score, 0);
    }

    public static void UpdateScore(int rank, int parts, int xp)
    {
        var party = PartyManager.Party;

        // Slots 0 to 4 are read unconditionally, so a party is expected to expose five slots; each
        // slot that is not alive counts as one death.
        bool live0 = party.IsAlive(0);
        bool live1 = party.IsAlive(1);
        bool live2 = party.IsAlive(2);
        bool live3 = party.IsAlive(3);
        bool live4 = party.IsAlive(4);

        int v0 = CodeViking(party.GetVikingData(0), live0);
        int v1 = CodeViking(party.GetVikingData(1), live1);
        int v2 = CodeViking(party.GetVikingData(2), live2);
        int v3 = CodeViking(party.GetVikingData(3), live3);
        int v4 = CodeViking(party.GetVikingData(4), live4);

        var deaths = 0;
        if (!live0)
            ++deaths;
        if (!live1)
            ++deaths;
        if (!live2)
            ++deaths;
        if (!live3)
            ++deaths;
        if (!live4)
            ++deaths;

        var score = CalculateScore(rank, parts, xp, deaths);

        UpdateScore(score, rank, v0, v1, v2, v3, v4);
    }

    /// <summary>
    /// Packs the fields in mixed radix, from most significant to least: alive flag, upgrade bits,
    /// hat, trait, then class ID. For example, alive, upgrades 5, hat 3, trait 2 and class 7 give
    /// ((1*4096+5)*50+3)*50+2 = 10252652, then *100+7 = 1025265207.
    /// </summary>
    public static int CodeViking(IVikingData data, bool live)
    {
        int viking = (int)((CVikingParty.CVikingClass)data.GetVikingClass()).GetIdEnum();
        Hat hat = HatManager.GetHat(data);

        int liveCode = live ? 1 : 0;

        liveCode *= UPGRADES;
        liveCode += data.UpgradesBits;

        liveCode *= TRAITS;
        liveCode += (int)hat.Type;

        liveCode *= HATS;
        liveCode += (int)data.TraitType;

        // The class ID occupies the lowest two decimal digits. With every field at its limit the
        // code is 2,047,999,999, just inside int range.
        liveCode *= VIKINGS;

        int code = liveCode + viking;

        return code;
    }

    /// <summary>
    /// Reverses CodeViking by peeling fields from the low end. 1025265207 gives class 7, then trait
    /// 2, then hat 3, then upgrades 5, and finally 1, which means alive.
    /// </summary>
    internal static void DecodeViking(int code, out CVikingParty.EVikingClassId viking, out bool live, out int upgrades, out ETrait trait, out EHatType hat)
    {
        viking = (CVikingParty.EVikingClassId)(code % VIKINGS);
        code /= VIKINGS;

        trait = (ETrait)(code % HATS);
        code /= HATS;

        hat = (EHatType)(code % TRAITS);
        code /= TRAITS;

        upgrades = code % UPGRADES;
        code /= UPGRADES;

        live = ((code % 2) == 1);
    }

    static string FormatViking(int code)
    {
        string str = string.Empty;

        CVikingParty.EVikingClassId viking;
        bool live;
        int upgrades;
        ETrait trait;
        EHatType hat;
        DecodeViking(code, out viking, out live, out upgrades, out trait, out hat);

        str += (live ? "Live" : "Dead");
        str += " " + ((viking));
        str += "(" + FormatUpgrades(upgrades) + ")";
        str += " " + trait;
        str += " " + hat;

        return str;
    }

    /// <summary>
    /// Renders the lowest 12 upgrade bits, bit 0 first, with X for a set bit. For example, 5 gives
    /// "X_X_________"; bits 12 and above are not shown.
    /// </summary>
    static string FormatUpgrades(int upgrades)
    {
        string upgradesStr = string.Empty;

        const int UPGRADES_COUNT = 12;

        for (int it = 0; it < UPGRADES_COUNT; ++it)
        {
            upgradesStr += ((upgrades & 1 << (it & 31)) != 0 ? "X" : "_");
        }

        return upgradesStr;
    }

    public static void UpdateScore(int score, int rank, int v0, int v1, int v2, int v3, int v4)
    {
        // Without Init the result is only logged as not uploaded.
        if (!s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }

        Debug.Log("uploading score(" + score + ") to steam leaderboard");

        Debug.Log("uploading score to gog(" + APIs.GOG + ") to leaderboard state " + GogLeaderboardRetrieveListener.Instance.Retrieved(K_VALHALLA_LEADERBOARD));
        // The upload also requires that FindLeaderboard has reported the valhalla board as found.
        if (APIs.GOG && GogLeaderboardRetrieveListener.Instance.Retrieved(K_VALHALLA_LEADERBOARD))
        {
            Debug.Log("uploading score to gog(" + score + ") to leaderboard valhalla");

            // Details layout: one byte of rank (values above 255 wrap), then the five codes as
            // 4-byte ints in the platform's byte order, 21 bytes in all. GogLeaderboardListener
            // reads back only the first byte.
            var details = new List<byte> { (byte)rank };
            foreach (int viking in new[] { v0, v1, v2, v3, v4 })
                details.AddRange(BitConverter.GetBytes(viking));
            GalaxyInstance.Stats().SetLeaderboardScoreWithDetails(K_VALHALLA_LEADERBOARD, score, details.ToArray(), (uint)details.Count);
        }

        var debug = "New Valhalla run result " + score + " " + rank;
        // Codes equal to 0 are left out of the log line.
        if (v0 != 0) debug += " " + FormatViking(v0);
        if (v1 != 0) debug += " " + FormatViking(v1);
        if (v2 != 0) debug += " " + FormatViking(v2);
        if (v3 != 0) debug += " " + FormatViking(v3);
        if (v4 != 0) debug += " " + FormatViking(v4);
        Debug.LogWarning(debug);
    }

    /// <summary>
    /// Repeats on every call until GOG is active and the user is logged on. Reading each Instance
    /// property creates that listener and registers it with the Galaxy registrar, so the results of
    /// the requests issued here can be received.
    /// </summary>
    public static void Init()
    {
        if (s_initialized)
            return;
        Debug.LogWarning("LeaderboardManager.Init " + (APIs.GOG ? "GOG " : " "));
        if (APIs.GOG && GalaxyInstance.User().IsLoggedOn())
        {
            GalaxyInstance.Friends().RequestFriendList();

            GalaxyInstance.Stats().RequestLeaderboards();

            GalaxyInstance.Stats().FindLeaderboard(K_VALHALLA_LEADERBOARD);

            var retrieve = GogLeaderboardRetrieveListener.Instance;
            var retrieves = GogLeaderboardsRetrieveListener.Instance;
            var retrieveScore = GogLeaderboardScoreUpdateListener.Instance;
            var list = GogLeaderboardListener.Instance;
            s_initialized = true;
        }
    }
}

/// <summary>
/// Lazily created singleton that records the names of leaderboards that FindLeaderboard found;
/// UpdateScore checks it before uploading.
/// </summary>
public class GogLeaderboardRetrieveListener : GlobalLeaderboardRetrieveListener
{
    private static GogLeaderboardRetrieveListener _instance;
    private List<string> _leaderBoards = new List<string>();

    public static GogLeaderboardRetrieveListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GogLeaderboardRetrieveListener();
                GalaxyInstance.ListenerRegistrar().Register(
                Galaxy.Api.ListenerRegistrar.GalaxyListenerType.LEADERBOARD_RETRIEVE,
                _instance);
            }
            return _instance;
        }
    }

    public bool Retrieved(string name)
    {
        return _leaderBoards.Contains(name);
    }

    public override void OnLeaderboardRetrieveSuccess(string name)
    {
        Debug.LogWarning("OnLeaderboardRetrieveSuccess " + name);

        // A repeated success adds the name again; Retrieved only checks whether it is present.
        _leaderBoards.Add(name);
    }

    public override void OnLeaderboardRetrieveFailure(string name, ILeaderboardRetrieveListener.FailureReason failureReason)
    {
        Debug.LogError("OnLeaderboardRetrieveFailure ( " + name + " ), failure=" + failureReason);
    }
}
/// <summary>
/// Lazily registered singleton exposing whether the RequestLeaderboards call succeeded.
/// </summary>
public class GogLeaderboardsRetrieveListener : GlobalLeaderboardsRetrieveListener
{
    private static GogLeaderboardsRetrieveListener _instance;
    private bool _retrieved;

    public static GogLeaderboardsRetrieveListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GogLeaderboardsRetrieveListener();
                GalaxyInstance.ListenerRegistrar().Register(
                Galaxy.Api.ListenerRegistrar.GalaxyListenerType.LEADERBOARDS_RETRIEVE,
                _instance);
            }
            return _instance;
        }
    }

    public bool Retrieved
    {
        get
        {
            return _retrieved;
        }
    }

    public override void OnLeaderboardsRetrieveSuccess()
    {
        Debug.LogWarning("OnLeaderboardsRetrieveSuccess");
        _retrieved = true;
    }

    public override void OnLeaderboardsRetrieveFailure(ILeaderboardsRetrieveListener.FailureReason failureReason)
    {
        Debug.LogError("OnLeaderboardsRetrieveFailure, failure=" + failureReason);
    }
}
/// <summary>
/// Lazily registered singleton that only logs the outcome of score uploads.
/// </summary>
public class GogLeaderboardScoreUpdateListener : GlobalLeaderboardScoreUpdateListener
{
    private static GogLeaderboardScoreUpdateListener _instance;

    public static GogLeaderboardScoreUpdateListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GogLeaderboardScoreUpdateListener();
                GalaxyInstance.ListenerRegistrar().Register(
                Galaxy.Api.ListenerRegistrar.GalaxyListenerType.LEADERBOARD_SCORE_UPDATE,
                _instance);
            }
            return _instance;
        }
    }

    public override void OnLeaderboardScoreUpdateSuccess(string name, int score, uint oldRank, uint newRank)
    {
        Debug.LogWarning("OnLeaderboardScoreUpdateSuccess ( " + name + ", " + score + ", [" + oldRank + "," + newRank + "] )");
    }

    public override void OnLeaderboardScoreUpdateFailure(string name, int score, ILeaderboardScoreUpdateListener.FailureReason failureReason)
    {
        Debug.LogError("OnLeaderboardScoreUpdateFailure ( " + name + ", " + score + " ), failure=" + failureReason);
    }
}

/// <summary>
/// Lazily registered singleton that caches the player's friend IDs for GogLeaderboardListener.
/// _requested suppresses duplicate requests while one is pending, and both callbacks clear it.
/// </summary>
public class GogFriendListListener : GlobalFriendListListener
{
    private static GogFriendListListener _instance;

    private bool _retrieved;
    private bool _requested;

    public GalaxyID[] _friends = new GalaxyID[0];

    public static GogFriendListListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GogFriendListListener();
                GalaxyInstance.ListenerRegistrar().Register(
                Galaxy.Api.ListenerRegistrar.GalaxyListenerType.FRIEND_LIST_RETRIEVE,
                _instance);
            }
            return _instance;
        }
    }

    public bool Retrieved
    {
        get
        {
            return _retrieved;
        }
    }

    public GalaxyID[] Friends
    {
        get
        {
            return _friends;
        }
    }

    /// <summary>
    /// Forces a fresh fetch. If a request is still pending, Request issues nothing new and the
    /// pending result is used.
    /// </summary>
    public void ResetRequest()
    {
        _retrieved = false;
        Request();
    }

    public void Request()
    {
        if (!_retrieved && !_requested)
        {
            GalaxyInstance.Friends().RequestFriendList();
            _requested = true;
        }
    }




    public override void OnFriendListRetrieveSuccess()
    {
        Debug.LogWarning("OnFriendListRetrieveSuccess");
        _retrieved = true;
        _requested = false;

        // Rebuilds the array from Galaxy's current friend count, replacing the previous array.
        _friends = new GalaxyID[GalaxyInstance.Friends().GetFriendCount()];

        for (uint i = 0; i < _friends.Length; ++i)
        {
            _friends[i] = GalaxyInstance.Friends().GetFriendByIndex(i);
            Debug.Log("Friend" + i + ": " + GalaxyInstance.Friends().GetFriendPersonaName(_friends[i]));
        }
    }

    public override void OnFriendListRetrieveFailure(IFriendListListener.FailureReason failureReason)
    {
        Debug.LogError("OnFriendListRetrieveFailure " + failureReason);
        _retrieved = false;
        _requested = false;
    }
}
/// <summary>
/// Lazily registered singleton that builds the displayed leaderboard rows from Galaxy entries plus
/// Constants.FakeScores.
/// </summary>
public class GogLeaderboardListener : GlobalLeaderboardEntriesRetrieveListener
{
    private static GogLeaderboardListener _instance;

    private bool _validData;

    private GalaxyID[] _users;

    List<LeaderboardUI.Entry> _entries = new List<LeaderboardUI.Entry>();

    public static GogLeaderboardListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GogLeaderboardListener();
                GalaxyInstance.ListenerRegistrar().Register(
                Galaxy.Api.ListenerRegistrar.GalaxyListenerType.LEADERBOARD_ENTRIES_RETRIEVE,
                _instance);
            }
            return _instance;
        }
    }

    public List<LeaderboardUI.Entry> Entries
    {
        get
        {
            return _entries;
        }
    }

    /// <summary>
    /// Requests entries for the player at index 0 and the cached friends after it; before any
    /// friend list arrives, that is the player alone. IsValid stays false until the success
    /// callback completes.
    /// </summary>
    public void ResetRequest()
    {
        _validData = false;
        var friends = GogFriendListListener.Instance._friends;
        _users = new GalaxyID[friends.Length + 1];
        for (int i = 1; i < _users.Length; ++i)
        {
            _users[i] = friends[i - 1];
        }
        _users[0] = GalaxyInstance.User().GetGalaxyID();
        Debug.Log("" + (GalaxyInstance.User().GetGalaxyID() != null));

        GalaxyInstance.Stats().RequestLeaderboardEntriesForUsers(LeaderboardManager.K_VALHALLA_LEADERBOARD, ref _users);
    }

    public bool IsValid
    {
        get
        {
            return _validData;
        }
    }

    public override void OnLeaderboardEntriesRetrieveSuccess(string name, uint entryCount)
    {
        Debug.LogWarning("OnLeaderboardEntriesRetrieveSuccess " + name + " " + entryCount);

        try
        {
            _entries.Clear();
            var es = Constants.FakeScores;
            int it = 0;

            bool friendly = false;

            for (uint i = 0; i < entryCount; ++i)
            {
                uint globalRank = 0;
                int score = 0;
                // The one-byte buffer reads only the rank byte at the front of the entry details.
                byte[] details = new byte[1];
                uint detailsSize = 0;
                GalaxyID userID = new GalaxyID();
                GalaxyInstance.Stats().GetRequestedLeaderboardEntryWithDetails(i, ref globalRank, ref score, details, 1, ref detailsSize, ref userID);

                int rank = 0;

                if (detailsSize > 0)
                {
                    rank = details[0];
                }

                bool userFriendly = userID == GalaxyInstance.User().GetGalaxyID();
                friendly |= userFriendly;

                // Fake scores higher than this entry are inserted before it, which keeps rows
                // descending when both lists descend. For example, fakes 900 and 500 with entries
                // 700 and 400 give 900, 700, 500, 400, numbered 1 to 4.
                while (it < es.Length && es[it].Score > score)
                {
                    _entries.Add(new LeaderboardUI.Entry(_entries.Count + 1, es[it]));
                    ++it;
                }
                var entry = new LeaderboardUI.Entry(_entries.Count + 1, score, GalaxyInstance.Friends().GetFriendPersonaName(userID), rank, userFriendly);
                _entries.Add(entry);
            }

            while (it < es.Length)
            {
                _entries.Add(new LeaderboardUI.Entry(_entries.Count + 1, es[it]));
                ++it;
            }

            // When the player has no entry, a zero-score row for them is appended last.
            if (!friendly)
            {
                _entries.Add(new LeaderboardUI.Entry(_entries.Count + 1, 0, GalaxyInstance.Friends().GetFriendPersonaName(GalaxyInstance.User().GetGalaxyID()), 0, true));
            }

            // Real rows other than the player's own: the total minus the fake rows minus one.
            DataGathering.Achievements.NotifyFriendsCount(_entries.Count - (1 + es.Length));

            _validData = true;
        }
        catch (Exception e)
        {
            // Any exception is logged and leaves _validData unset, with _entries possibly partly
            // filled.
            Debug.LogError("Error occurred during OnLeaderboardEntriesRetrieveSuccess execution, error=" + e);
        }
    }

    public override void OnLeaderboardEntriesRetrieveFailure(string name, ILeaderboardEntriesRetrieveListener.FailureReason failureReason)
    {
        Debug.LogError("OnLeaderboardEntriesRetrieveFailure execution, failure=" + failureReason);
    }
}
