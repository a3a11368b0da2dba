/*
 * Turns what the game reports (first clears, combos, hats, quests, acts entered) and what it asks to
 * check (viking levels, hats worn, ship upgrades, Valhalla ranks) into achievements, each unlocked
 * once and kept with its counters under Achievements/Data.svd; while GOG is signed in they are set there too.
 */
using System;
using System.Collections.Generic;
using Galaxy.Api;
using UnityEngine;

/// <summary>
/// Achievement state lives in one GatheredData that is loaded lazily from K_DATA_PATH. Every unlock
/// goes through Unlock, which records a name once, saves the file and, under GOG, sets and stores
/// the achievement there.
/// </summary>
public static class DataGathering
{
    private const string K_DATA_PATH = "Achievements/Data.svd";

    [Serializable]
    private class GatheredData
    {
        /// <summary>
        /// Formatted achievement names such as "COMBO_10"; Unlock checks this list to act only once
        /// per name.
        /// </summary>
        public List<string> Unlocked = new List<string>();
        /// <summary>
        /// Highest combo reported so far, kept so that the step checks hold across sessions.
        /// </summary>
        public int BestCombo;
        public int HatsAcquired;
        public int MainQuests;
        public int SideQuests;
        public int DailyQuests;
    }

    private static GatheredData s_data;

    /// <summary>
    /// The first access loads the file through Init, so callers need not call Init themselves.
    /// </summary>
    private static GatheredData Data
    {
        get
        {
            if (s_data == null)
            {
                Init();
            }
            return s_data;
        }
    }

    public static void Init()
    {
        // LoadOrNew gives an empty record on first run; calling Init again replaces the in-memory
        // record with what is on disk.
        s_data = PersistencyAdapter.Current.LoadOrNew<GatheredData>(K_DATA_PATH);
    }

    public static void InitGog()
    {
        // Without GOG nothing is sent, but the local record still holds every unlock.
        if (!APIs.GOG)
        {
            return;
        }
        // Replays every locally recorded unlock to GOG, including those made while GOG was off,
        // then stores them once.
        List<string> unlocked = Data.Unlocked;
        for (int i = 0; i < unlocked.Count; i++)
        {
            GalaxyInstance.Stats().SetAchievement(unlocked[i]);
        }
        GalaxyInstance.Stats().StoreStatsAndAchievements();
    }

    public static void NotifyEnterAct(WorldInstance world)
    {
        // Scans nodes in order and unlocks ENTER_ACTn for the first node that belongs to an act.
        // Nodes of no act give 0 and are passed over; e.g. a node listed in ACT2_LEVELS yields
        // "ENTER_ACT2".
        foreach (WorldNode node in world.NodeEnumerable)
        {
            if (node == null)
            {
                continue;
            }
            int act = Achievements.ActOf(node.SaveName);
            if (act > 0)
            {
                Unlock(string.Format(Achievements.ENTER_ACT, act));
                // Only the first act found in the world counts.
                return;
            }
        }
    }

    private static void Unlock(string achievement)
    {
        GatheredData data = Data;
        // Repeated names return early, so step checks can be run again and again without re-saving
        // or re-sending.
        if (data.Unlocked.Contains(achievement))
        {
            return;
        }

        data.Unlocked.Add(achievement);
        // The record is saved before GOG is called, so the unlock is kept locally even if a GOG
        // call throws.
        Save();
        Debug.Log("Achievement unlocked: " + achievement);

        if (APIs.GOG)
        {
            GalaxyInstance.Stats().SetAchievement(achievement);
            GalaxyInstance.Stats().StoreStatsAndAchievements();
        }
    }

    private static void Save()
    {
        // Writes s_data as it is; each caller reaches this only after Data has loaded it.
        PersistencyAdapter.Current.Save(K_DATA_PATH, s_data);
    }

    public static class Achievements
    {
        public const string FIRST_VICTORY = "FIRST_VICTORY";
        public const string ACT_COMPLETE = "ACT{0}_COMPLETE";
        public const string ENTER_ACT = "ENTER_ACT{0}";
        public const string COMBO = "COMBO_{0}";
        public const string FIRST_HAT = "FIRST_HAT";
        public const string HATS_ACQUIRED = "HATS_ACQUIRED_{0}";
        public const string HAT_RANK = "HAT_RANK_{0}";
        public const string ALL_HAT_TYPES = "ALL_HAT_TYPES";
        public const string PARTY_HATS = "PARTY_HATS";
        public const string FIRST_MAIN_QUEST = "FIRST_MAIN_QUEST";
        public const string FIRST_SIDE_QUEST = "FIRST_SIDE_QUEST";
        public const string FIRST_DAILY_QUEST = "FIRST_DAILY_QUEST";
        public const string DAILY_QUESTS = "DAILY_QUESTS_{0}";
        public const string VIKING_LEVEL = "VIKING_LEVEL_{0}";
        public const string FIRST_SHIP_UPGRADE = "FIRST_SHIP_UPGRADE";
        public const string ALL_SHIP_UPGRADES = "ALL_SHIP_UPGRADES";
        public const string LEADERBOARD_FRIEND = "LEADERBOARD_FRIEND";
        public const string VALHALLA_RANK = "VALHALLA_RANK_{0}";

        /// <summary>
        /// Thresholds for UnlockSteps, each with its own achievement: a best combo of 12 unlocks
        /// COMBO_5 and COMBO_10.
        /// </summary>
        private static readonly int[] COMBO_STEPS = { 5, 10, 20 };
        private static readonly int[] HATS_ACQUIRED_STEPS = { 10 };
        /// <summary>
        /// Only this one rank is checked, so the single name is HAT_RANK_3.
        /// </summary>
        private const int K_TOP_HAT_RANK = 3;
        private static readonly int[] DAILY_QUESTS_STEPS = { 10 };
        /// <summary>
        /// The second step is the level cap, so its name carries Constants.K_MAX_LEVEL.
        /// </summary>
        private static readonly int[] VIKING_LEVEL_STEPS = { 10, Constants.K_MAX_LEVEL };
        private static readonly int[] VALHALLA_RANK_STEPS = { 1, 10, 25 };

        /// <summary>
        /// The save names of the level nodes of each act, in the order of its world Data/Worlds/Actn;
        /// the last one ends the act. An act whose world is not shipped holds one null, a node never cleared.
        /// </summary>
        public static readonly string[] ACT1_LEVELS = LevelsOf(1);
        public static readonly string[] ACT2_LEVELS = LevelsOf(2);
        public static readonly string[] ACT3_LEVELS = LevelsOf(3);
        public static readonly string[] ACT4_LEVELS = LevelsOf(4);

        /// <summary>
        /// Static initializers run in textual order, so the four act arrays exist before this is
        /// built; index i holds act i+1.
        /// </summary>
        private static readonly string[][] ACTS = { ACT1_LEVELS, ACT2_LEVELS, ACT3_LEVELS, ACT4_LEVELS };

        private static string[] LevelsOf(int act)
        {
            // Each act's world is loaded from Resources when this class is first used.
            WorldInstance world = Resources.Load<WorldInstance>("Data/Worlds/Act" + act);
            if (world == null)
            {
                return new string[1];
            }
            List<string> levels = new List<string>();
            foreach (WorldNode node in world.NodeEnumerable)
            {
                // Only level nodes are listed, so ActOf returns 0 for nodes of other kinds.
                if (node.IsLevel)
                {
                    levels.Add(node.SaveName);
                }
            }
            return levels.ToArray();
        }

        public static int ActOf(string saveName)
        {
            // Returns the first act that lists the name, counted from 1; 0 means none. E.g. a name
            // found in ACT3_LEVELS gives 3.
            for (int act = 0; act < ACTS.Length; act++)
            {
                if (Array.IndexOf(ACTS[act], saveName) >= 0)
                {
                    return act + 1;
                }
            }
            return 0;
        }

        public static void NotifyFirstClear(IWorldNode node)
        {
            // Reported on every first clear; Unlock ignores it after the first time.
            Unlock(FIRST_VICTORY);

            IWorldProgression progression = PartyManager.Party.Progression;
            // Every act is rechecked on each first clear; an act is complete only when each of its
            // level nodes is cleared, and the inner loop stops at the first node that is not.
            for (int act = 0; act < ACTS.Length; act++)
            {
                bool cleared = true;
                for (int i = 0; i < ACTS[act].Length && cleared; i++)
                {
                    cleared = progression.ClearedNode(ACTS[act][i]);
                }
                if (cleared)
                {
                    Unlock(string.Format(ACT_COMPLETE, act + 1));
                }
            }
        }

        public static void NotifyCombo(int combo)
        {
            GatheredData data = Data;
            // Only a new best is saved, and steps are checked against the best, so a lower combo
            // just re-reports steps already earned, which Unlock ignores.
            if (combo > data.BestCombo)
            {
                data.BestCombo = combo;
                Save();
            }
            UnlockSteps(COMBO, COMBO_STEPS, data.BestCombo);
        }

        public static void NotifyHatAcquire()
        {
            GatheredData data = Data;
            // The count rises by one per call and is saved before the achievements are checked.
            data.HatsAcquired++;
            Save();
            Unlock(FIRST_HAT);
            UnlockSteps(HATS_ACQUIRED, HATS_ACQUIRED_STEPS, data.HatsAcquired);
        }

        public static void CheckHatAcheivements()
        {
            HashSet<EHatType> types = new HashSet<EHatType>();
            // Gathers the types held, and any hat of rank 3 or more unlocks HAT_RANK_3.
            foreach (Hat hat in HatManager.All)
            {
                types.Add(hat.Type);
                if (hat.Rank >= K_TOP_HAT_RANK)
                {
                    Unlock(string.Format(HAT_RANK, K_TOP_HAT_RANK));
                }
            }

            bool all = true;
            // ALL_HAT_TYPES needs every entry of Hat.ALL_TYPES among the held types.
            for (int i = 0; i < Hat.ALL_TYPES.Length && all; i++)
            {
                all = types.Contains(Hat.ALL_TYPES[i]);
            }
            if (all)
            {
                Unlock(ALL_HAT_TYPES);
            }
        }

        public static void CheckPartyHatAcheivements()
        {
            IVikingParty party = PartyManager.Party;
            int vikings = 0;
            // Empty slots, with null data or the null viking class, are skipped; any real viking
            // wearing a DEFAULT or NONE hat ends the check with no unlock.
            for (int i = 0; i < party.PartySize; i++)
            {
                IVikingData data = party.GetVikingData(i);
                if (data == null || CVikingParty.NullVikingClass.Equals(data.GetVikingClass()))
                {
                    continue;
                }
                Hat hat = HatManager.MyHat(data);
                if (hat.Type == EHatType.DEFAULT || hat.Type == EHatType.NONE)
                {
                    return;
                }
                vikings++;
            }
            // At least one real viking is needed, so a party of empty slots unlocks nothing.
            if (vikings > 0)
            {
                Unlock(PARTY_HATS);
            }
        }

        public static void NotifyQuestComplete(IQuest quest, string prefix)
        {
            GatheredData data = Data;
            // The prefix picks the counter, and any other prefix changes nothing; the main and
            // side counts are saved but drive no step here.
            if (prefix == QuestSystem.MAIN_QUEST_PREFIX)
            {
                data.MainQuests++;
                Save();
                Unlock(FIRST_MAIN_QUEST);
            }
            else if (prefix == QuestSystem.SIDE_QUEST_PREFIX)
            {
                data.SideQuests++;
                Save();
                Unlock(FIRST_SIDE_QUEST);
            }
            else if (prefix == QuestSystem.DAILY_QUEST_PREFIX)
            {
                data.DailyQuests++;
                Save();
                Unlock(FIRST_DAILY_QUEST);
                UnlockSteps(DAILY_QUESTS, DAILY_QUESTS_STEPS, data.DailyQuests);
            }
        }

        public static void CheckVikingLevelsAcheivements()
        {
            int best = 0;
            // Takes the highest level across the whole pool; best starts at 0, so an empty pool
            // reaches no step.
            List<IVikingData> pool = PartyManager.Party.Pool;
            for (int i = 0; i < pool.Count; i++)
            {
                best = Mathf.Max(best, pool[i].CalculateLevel());
            }
            UnlockSteps(VIKING_LEVEL, VIKING_LEVEL_STEPS, best);
        }

        public static void CheckShipUpgrades()
        {
            IShip ship = PartyManager.Party.Ship;
            // Any installed upgrade counts as the first one.
            if (ship.Upgrades.Count > 0)
            {
                Unlock(FIRST_SHIP_UPGRADE);
            }

            List<IShipUpgrade> all = ShipUpgradeFactory.All;
            bool owned = true;
            // ALL_SHIP_UPGRADES needs ship.Contains to hold for each upgrade in
            // ShipUpgradeFactory.All, and the loop stops at the first one missing.
            for (int i = 0; i < all.Count && owned; i++)
            {
                owned = ship.Contains(all[i]);
            }
            if (owned)
            {
                Unlock(ALL_SHIP_UPGRADES);
            }
        }

        /// <summary>
        /// friends: how many friends the Valhalla leaderboard lists.
        /// </summary>
        public static void NotifyFriendsCount(int friends)
        {
            if (friends > 0)
            {
                Unlock(LEADERBOARD_FRIEND);
            }
        }

        public static void CheckValhallaRankAcheivements()
        {
            // The value is compared with the steps 1, 10 and 25: a MaxRank of 12 unlocks
            // VALHALLA_RANK_1 and VALHALLA_RANK_10.
            UnlockSteps(VALHALLA_RANK, VALHALLA_RANK_STEPS, ValhallaManager.MaxRank);
        }

        private static void UnlockSteps(string format, int[] steps, int value)
        {
            // Every step at or below the value is unlocked, not only the highest, so a jump fills
            // in the steps below it; e.g. 20 against 5, 10, 20 unlocks all three.
            for (int i = 0; i < steps.Length; i++)
            {
                if (value >= steps[i])
                {
                    Unlock(string.Format(format, steps[i]));
                }
            }
        }
    }
}
