/*
 * Tracks Valhalla progress. The set of cleared ranks is loaded lazily from a saved list, changed
 * by ClearRank and RemoveRankClear, and written back by SaveValhallaData. Static XP and part
 * counters from a run are sent to the leaderboard when a rank is cleared. Level providers build
 * ValhallaLevel data for a rank.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ValhallaManager
{
    const string VALHALLA_FILE = "vb.svd";

    static int _xp;
    public static void ResetData() { _xp = 0; _parts = 0; }
    public static void NotifyXp(int xp) { _xp += xp; }
    static int _parts;

    public static void NotifyPartPass(int part)
    {
        // Stores the part index plus one, so a zero-based index becomes a count of parts passed;
        // it replaces the old value rather than adding to it.
        _parts = part + 1;
    }

    public static ILevelProvider GetLevelProvider(int rank)
    {
        return new ValhallaLevelProvider(rank);
    }


    public class ValhallaLevelProvider : ILevelProvider
    {
        IValhallaBalance _balance;
        int _rank;

        public ValhallaLevelProvider(int rank) : this(ValhallaBalance.Default, rank) { }
   
        public ValhallaLevelProvider(IValhallaBalance valhalla, int rank)
        {
            _rank = rank;
            _balance = valhalla;
        }

    
        public ILevelData BuildLevelData()
        {
            return new ValhallaLevel(_balance, _rank);
        }
    }

    static HashSet<int> _valhallaData;

    static HashSet<int> ValhallaData
    {
        get
        {
            if (_valhallaData == null)
            {
                _valhallaData = new HashSet<int>(PersistencyAdapter.Current.LoadOrNew<List<int>>(VALHALLA_FILE));
            }

            return _valhallaData;
        }
    }

    public static void ClearProgress()
    {
        // Drops only the cached set; the next access reloads it from the saved file.
        _valhallaData = null;
    }

    public static void SaveValhallaData()
    {
        PersistencyAdapter.Current.Save(VALHALLA_FILE, new List<int>(ValhallaData));
    }

    public static int MaxRank
    {
        get
        {
            // Tests the top rank of each block of four, and keeps going while that rank is
            // cleared. At the first block whose top rank is not cleared, it returns the highest
            // cleared rank of the three below it. If none is cleared, it returns the last cleared
            // top rank, or 0. With ranks {1..6} cleared, 4 passes, 8 fails, 7 fails, and 6 is
            // returned.
            int seq = 0;
            int last = 0;
            bool stop = false;

            while (!stop)
            {
                seq++;
                int t = seq * 4;

                int highest = t;

                if (!RankIsCleared(highest))
                {
                    stop = true;
                }
                else
                {
                    last = highest;
                    continue;
                }

                for (int sub = 1; sub < 4; sub++)
                {
                    int lowest = t - sub;
                    if (RankIsCleared(lowest))
                    {
                        return lowest;
                    }
                }
            }

            return last;

        }
    }

    public static void ClearRank(int rank)
    {
        // Adding a rank that is already cleared leaves the set unchanged, but the save request,
        // achievement check and leaderboard update still run.
        bool set = ValhallaData.Add(rank);

        Debug.Log("ClearRank " + rank + " MaxRank:"  + MaxRank);


        SaveManager.RequestValhallaSave();

        DataGathering.Achievements.CheckValhallaRankAcheivements();
        LeaderboardManager.UpdateScore(rank, _parts, _xp);
    }

    public static void RemoveRankClear(int rank)
    {
        bool set = ValhallaData.Remove(rank);
        SaveManager.RequestValhallaSave();
    }

    public static bool RankIsCleared(int rank)
    {
        return ValhallaData.Contains(rank);
    }


    public static void DebugState()
    {
        List<int> arr = new List<int>(ValhallaData);
        Debug.Log("MaxRank:" + MaxRank + " = { " + string.Join(", ", arr.ConvertAll(i => i.ToString()).ToArray()) + " }");
    }

}
