// Stand-in for the GOG Galaxy SDK's IStats: achievements and leaderboards kept in memory; results reach the listeners on the next ProcessData.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galaxy.Api
{
    /// <summary>
    /// Achievements and leaderboards live only in this object's memory, so
    /// StoreStatsAndAchievements has an empty body here, where the Galaxy SDK sends them to its
    /// backend. FindLeaderboard reports success for any name in this stub. It quietly creates an
    /// unknown name as a descending board, and the score and entry calls do the same. In the SDK a
    /// leaderboard must already be defined on the backend, and that definition also sets its sort
    /// method.
    /// </summary>
    public class IStats
    {
        private class Entry
        {
            public ulong userID;
            public int score;
            public byte[] details;
            public long order;
            public uint rank;

            public Entry Copy()
            {
                return (Entry)MemberwiseClone();
            }
        }

        private class Leaderboard
        {
            public LeaderboardSortMethod sortMethod;
            public List<Entry> entries = new List<Entry>();

            public bool Improves(int score, int oldScore)
            {
                return sortMethod == LeaderboardSortMethod.LEADERBOARD_SORT_METHOD_ASCENDING ? score < oldScore : score > oldScore;
            }

            public void Sort()
            {
                bool ascending = sortMethod == LeaderboardSortMethod.LEADERBOARD_SORT_METHOD_ASCENDING;
                entries = entries.OrderBy(e => ascending ? (long)e.score : -(long)e.score).ThenBy(e => e.order).ToList();
                for (int i = 0; i < entries.Count; ++i)
                {
                    entries[i].rank = (uint)(i + 1);
                }
            }
        }

        private readonly Dictionary<string, uint> m_achievements = new Dictionary<string, uint>();
        private readonly Dictionary<string, Leaderboard> m_leaderboards = new Dictionary<string, Leaderboard>();
        private List<Entry> m_requestedEntries = new List<Entry>();
        private long m_order;

        public void GetAchievement(string name, ref bool unlocked, ref uint unlockTime)
        {
            uint time;
            unlocked = m_achievements.TryGetValue(name, out time);
            unlockTime = time;
        }

        public void SetAchievement(string name)
        {
            if (!m_achievements.ContainsKey(name))
            {
                m_achievements.Add(name, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            }
        }

        public void StoreStatsAndAchievements()
        {
        }

        public void RequestLeaderboards()
        {
            GalaxyInstance.Post<ILeaderboardsRetrieveListener>(ListenerType.LEADERBOARDS_RETRIEVE,
                listener => listener.OnLeaderboardsRetrieveSuccess());
        }

        public void FindLeaderboard(string name)
        {
            Board(name);
            GalaxyInstance.Post<ILeaderboardRetrieveListener>(ListenerType.LEADERBOARD_RETRIEVE,
                listener => listener.OnLeaderboardRetrieveSuccess(name));
        }

        public void SetLeaderboardScoreWithDetails(string name, int score, byte[] details, uint detailsSize, bool forceUpdate = false)
        {
            Leaderboard board = Board(name);
            ulong userID = GalaxyInstance.User().GetGalaxyID().ToUint64();
            Entry entry = board.entries.Find(e => e.userID == userID);
            uint oldRank = entry != null ? entry.rank : 0;
            if (entry != null && !forceUpdate && !board.Improves(score, entry.score))
            {
                GalaxyInstance.Post<ILeaderboardScoreUpdateListener>(ListenerType.LEADERBOARD_SCORE_UPDATE,
                    listener => listener.OnLeaderboardScoreUpdateFailure(name, score, ILeaderboardScoreUpdateListener.FailureReason.FAILURE_REASON_NO_IMPROVEMENT));
                return;
            }
            if (entry == null)
            {
                entry = new Entry();
                entry.userID = userID;
                board.entries.Add(entry);
            }
            entry.score = score;
            entry.details = details.Take((int)detailsSize).ToArray();
            entry.order = ++m_order;
            board.Sort();
            uint newRank = entry.rank;
            GalaxyInstance.Post<ILeaderboardScoreUpdateListener>(ListenerType.LEADERBOARD_SCORE_UPDATE,
                listener => listener.OnLeaderboardScoreUpdateSuccess(name, score, oldRank, newRank));
        }

        public void RequestLeaderboardEntriesAroundUser(string name, int countBefore, int countAfter)
        {
            RequestLeaderboardEntriesAroundUser(name, countBefore, countAfter, GalaxyInstance.User().GetGalaxyID());
        }

        public void RequestLeaderboardEntriesAroundUser(string name, int countBefore, int countAfter, GalaxyID userID)
        {
            Leaderboard board = Board(name);
            Entry entry = board.entries.Find(e => e.userID == userID.ToUint64());
            if (entry == null)
            {
                GalaxyInstance.Post<ILeaderboardEntriesRetrieveListener>(ListenerType.LEADERBOARD_ENTRIES_RETRIEVE,
                    listener => listener.OnLeaderboardEntriesRetrieveFailure(name, ILeaderboardEntriesRetrieveListener.FailureReason.FAILURE_REASON_NOT_FOUND));
                return;
            }
            int first = Math.Max(0, (int)entry.rank - 1 - countBefore);
            int last = (int)entry.rank - 1 + countAfter;
            DeliverEntries(name, board.entries.Skip(first).Take(last - first + 1));
        }

        public void RequestLeaderboardEntriesForUsers(string name, ref GalaxyID[] userArray)
        {
            GalaxyID[] users = userArray;
            DeliverEntries(name, Board(name).entries.Where(e => users.Contains(new GalaxyID(e.userID))));
        }

        public void GetRequestedLeaderboardEntry(uint index, ref uint rank, ref int score, ref GalaxyID userID)
        {
            Entry entry = m_requestedEntries[(int)index];
            rank = entry.rank;
            score = entry.score;
            userID = new GalaxyID(entry.userID);
        }

        public void GetRequestedLeaderboardEntryWithDetails(uint index, ref uint rank, ref int score, byte[] details, uint detailsSize, ref uint outDetailsSize, ref GalaxyID userID)
        {
            GetRequestedLeaderboardEntry(index, ref rank, ref score, ref userID);
            byte[] stored = m_requestedEntries[(int)index].details;
            outDetailsSize = Math.Min(detailsSize, (uint)stored.Length);
            Array.Copy(stored, details, (int)outDetailsSize);
        }

        private Leaderboard Board(string name)
        {
            Leaderboard board;
            if (!m_leaderboards.TryGetValue(name, out board))
            {
                board = new Leaderboard();
                board.sortMethod = LeaderboardSortMethod.LEADERBOARD_SORT_METHOD_DESCENDING;
                m_leaderboards.Add(name, board);
            }
            return board;
        }

        private void DeliverEntries(string name, IEnumerable<Entry> entries)
        {
            List<Entry> snapshot = entries.Select(e => e.Copy()).ToList();
            GalaxyInstance.Post(delegate { m_requestedEntries = snapshot; });
            GalaxyInstance.Post<ILeaderboardEntriesRetrieveListener>(ListenerType.LEADERBOARD_ENTRIES_RETRIEVE,
                listener => listener.OnLeaderboardEntriesRetrieveSuccess(name, (uint)snapshot.Count));
        }
    }
}
