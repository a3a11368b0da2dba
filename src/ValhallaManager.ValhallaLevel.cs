/*
 * Describes one Valhalla level for a given rank. The constructor fetches that rank's balance and
 * builds its rewards, and the ILevelData members read objectives, modifiers, scenario and music
 * from them. Each part is a five-lane layout built from the balance's BalanceAndCap. Fail
 * conditions, cutscenes, requirements and VIPs are all empty or null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class ValhallaManager
{
    public class ValhallaLevel : ILevelData
    {
        const string NAME_PREFIX = "VALHALLA";
        int _rank;

        IValhallaLevelBalance _balance;
        RewardsCollection _rewards;

        public ValhallaLevel(int rank) : this(ValhallaBalance.Default, rank) { }

        public ValhallaLevel(IValhallaBalance valhalla, int rank)
        {
            _rank = rank;
            _balance = valhalla.GetBalance(rank);
            // Rewards depend only on the rank, not on the fetched balance.
            _rewards = BuildRewards(rank);
        }

        /// <summary>
        /// Level part with index 0, five lanes and the same real and virtual Y. Its layout comes
        /// from the balance patterns and caps of one BalanceAndCap.
        /// </summary>
        public class ValhallaLevelPart : ILevelPart
        {
            CustomLayoutInstance _layout;
            ILevelLayout _cachedLayout;

            List<bool> _laneBlocks = new List<bool>();
            List<BalanceLayoutPattern> _balances = new List<BalanceLayoutPattern>();
            List<PieceCapData> _caps = new List<PieceCapData>();

            public ValhallaLevelPart(BalanceAndCap balance)
            {
                // Keeps the asset's own lists, not copies.
                _balances = balance.Balances;
                _caps = balance.Caps;
            }

            int ILevelPart.Index
            {
                get { return 0; }
            }

            int ILevelPart.Lanes
            {
                get { return 5; }
            }

            int ILevelPart.realY(int y)
            {
                return y;
            }

            int ILevelPart.virtualY(int y)
            {
                return y;
            }

            GameScenarioDefinition ILevelPart.Scenario
            {
                get { return null; }
            }

            IChancesCollection ILevelPart.ScenarioFlags
            {
                get { return null; }
            }

            IGameEventsCollection ILevelPart.Events
            {
                get { return null; }
            }

            public ILevelLayout Layout
            {
                get
                {
                    // Built on first access and reused by this part afterwards.
                    if (_cachedLayout == null)
                    {
                        _cachedLayout = new LevelPartLayout(_balances, _caps, _layout, _laneBlocks);
                    }

                    return _cachedLayout;
                }
            }
        }

        #region ILevelData implementation

        public ILevelPart GetPart(int i)
        {
            // The index is ignored: each call returns a new part from the same BalanceAndCap, so
            // layouts are not shared between calls.
            return new ValhallaLevelPart(_balance.Balance);
        }

        /// <summary>
        /// The level is won by advancing 5 parts and killing 60 enemies; ObjectivesCount and
        /// GetObjective read this list.
        /// </summary>
        ConditionsCollection _objectives = new ConditionsCollection()
        {
            new AdvancePartsCondition(5),
            new KillEnemiesCondition(60),
        };

        /// <summary>
        /// XP and gold grow linearly up to rank 8 and stay flat after it. From rank 5, a hat reward
        /// is added whose power cycles through 25, 50, 75 and 100 every four ranks. Its index array
        /// depends on hatchSeq, the rank's group of four: ranks 5-8 give 2 and ranks 9-12 give 3.
        /// </summary>
        public static RewardsCollection BuildRewards(int rank)
        {
            RewardsCollection rewards = new RewardsCollection();

            if (rank <= 8)
            {
                // Rank 7 gives 400 + 1400 = 1800 XP and 300 + 700 + 250 = 1250 gold. Rank 8 gives
                // 2000 and 1500, the same as the flat values used above rank 8.
                rewards.Add(new XpReward((uint)(400 + 200 * rank)));
                int add = 300 + 100 * rank;
                if (rank == 6)
                    add += 100;
                if (rank == 7)
                    add += 250;
                if (rank == 8)
                    add += 400;

                rewards.Add(new GoldReward((uint)add));
            }
            else
            {
                rewards.Add(new XpReward(2000));
                rewards.Add(new GoldReward(1500));
            }

            if (rank >= 5)
            {
                int power = (((rank - 1) % 4) + 1) * 25;
                int hatchSeq = (rank - 1) / 4 + 1;

                if (rank <= 12)
                {
                    // Ranks 5-12 get one entry: rank 12 has hatchSeq 3, so it gets index 2 with
                    // power 100.
                    rewards.Add(new HatValhallaReward(new int[] { hatchSeq - 1 }, new int[] { power }));
                }
                else if (rank < 25)
                {
                    // Splits hatchSeq into two parts with the larger first: rank 17 has hatchSeq
                    // 5, which gives {3, 2}.
                    int second = hatchSeq / 2;
                    int first = hatchSeq - second;

                    rewards.Add(new HatValhallaReward(new int[] { first, second }, new int[] { power }));
                }
                else
                {
                    // Rank 25 has hatchSeq 7, raised to 8. Then second is 2 and the remaining 6
                    // splits into 3 and 3, so the entries are {3, 3, 3} with power 25.
                    hatchSeq++;
                    int second = hatchSeq / 3;
                    int rest = hatchSeq - second;
                    int first = rest / 2;
                    int third = rest - first;
                    rewards.Add(new HatValhallaReward(new int[] { second + 1, first, third }, new int[] { power }));
                }
            }

            return rewards;
        }

        public ICondition GetObjective(int i)
        {
            return _objectives[i];
        }

        public IReward GetReward(int i)
        {
            return _rewards[i];
        }

        public ICondition GetFailCondition(int i)
        {
            return null;
        }

        public IModifiersDefinition Modifiers
        {
            get { return _balance.Modifiers; }
        }

        public FungusCutscene StartCutscene
        {
            get { return null; }
        }

        public FungusCutscene FailCutscene
        {
            get { return null; }
        }


        public FungusCutscene EndingCutscene
        {
            get { return null; }
        }

        public GameScenarioDefinition Scenario
        {
            get { return _balance.Scenario; }
        }

        public EMusicTheme MusicTheme
        {
            get { return _balance.MusicTheme; }
        }

        public IChancesCollection ScenarioFlags
        {
            get { return null; }
        }

        public List<LevelRequirement> Requirements
        {
            // Returns a new empty list on each access.
            get { return new List<LevelRequirement>(); }
        }

        public List<VipMonsterDefinition> Vips
        {
            get { return new List<VipMonsterDefinition>(); }
        }

        public string Name
        {
            get { return GetName(_rank); }
        }

        public static string GetName(int rank)
        {
            // Rank 3 gives the name VALHALLA3.
            return NAME_PREFIX + rank;
        }

        public bool IsTutorial
        {
            get { return false; }
        }

        public int ObjectivesCount
        {
            get { return _objectives.Count; }
        }

        public int RewardsCount
        {
            get { return _rewards.Count; }
        }

        public int FailConditionsCount
        {
            get { return 0; }
        }

        #endregion
    }
}
