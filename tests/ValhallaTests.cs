/*
 * Tests the Valhalla mode: clearing ranks, which cleared ranks count towards the highest one, the
 * rewards and modifiers of each rank, and the leaderboard entry sent for a clear. The main test
 * plays a full rank with a scripted player that damages monsters through the board's command stack
 * instead of through moves. A theory pins the rewards and modifiers of sample ranks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galaxy.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ValhallaTests : GameTest
{
    private static IVikingParty Party
    {
        get { return PartyManager.Party; }
    }

    // The starting party alone cannot survive a rank, so this player is stronger than its vikings:
    // each turn the viking strikes every monster on the board as hard as its life, then walks east.
    private static string FellTheMonstersAndWalkEast(BoardHost host)
    {
        ILogicBoard board = host.Run.Board;
        IPiece viking = board.FirstOrDefault(p => p.IsViking);
        // Returning null ends the input once the run has failed or no viking is left.
        if (host.Failed || viking == null)
        {
            return null;
        }
        List<IPiece> monsters = board.Where(p => p.IsMonster).ToList();
        foreach (IPiece monster in monsters)
        {
            // Each hit deals the monster's current life, and the hits are queued on the game stack
            // rather than run here.
            board.GameStack.AddCommand(board.CommandFactory.CreateHitCommand(viking, monster.Position, HitInfo.DefaultVikingHit(((ILogicLifePiece)monster).Life.CurrentLife), -1));
        }
        // While there were monsters to hit, the player waits a turn for the hits to resolve; once
        // there are none, it drags the viking to column 9 of its own row.
        return monsters.Count > 0 ? "wait 1" : "drag " + viking.Position.X + " " + viking.Position.Y + " 9 " + viking.Position.Y;
    }

    [Fact]
    public void ClearingARankStoresItGivesItsRewardsAndSubmitsTheLeaderboardScore()
    {
        // Clearing ranks 1 to 4 makes the block up to rank 8 count, by the MaxRank rule tested
        // below.
        for (int rank = 1; rank <= 4; rank++)
        {
            ValhallaManager.ClearRank(rank);
        }
        APIs.Init(API.GOG);
        Frames(2);
        Assert.True(LeaderboardManager.Initialized);
        var gold = new List<int>();
        Party.Economy.OnGoldValueChanged.Register(gold.Add);
        var xp = new List<int>();
        Party.Pool[0].OnXpChange.Register(xp.Add);
        int hats = HatManager.Count;

        ValhallaDialog.OpenValhallaDialog(ValhallaBalance.Default);
        ValhallaDialog screen = (ValhallaDialog)DialogService.m_dialogs.Single();
        Frames(1);
        // Seven presses of Right move the selection from rank 1 to rank 8.
        for (int rank = 1; rank < 8; rank++)
        {
            screen.Right();
        }
        // Seeding Random fixes the level's random content, so the run can be repeated.
        UnityEngine.Random.InitState(1);
        screen.Confirm();
        Frames(4);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        int turns = 0;
        // After 200 turns the player returns null and play stops.
        BoardHost host = Program.Play(new PlayerInput(h => turns++ < 200 ? FellTheMonstersAndWalkEast(h) : null), new StringWriter());

        Assert.True(host.Completed);
        Assert.Equal("VALHALLA8", host.Run.Level.Name);
        Assert.True(host.Run.Level.Stage >= 5);
        // 2000 XP and 1500 gold are rank 8's rewards, and its hat chance is 100%, so exactly one
        // hat is added.
        Assert.Contains(2000, xp);
        Assert.Contains(1500, gold);
        Assert.Equal(hats + 1, HatManager.Count);
        // After the Valhalla data is dropped, the clear of rank 8 is read back from storage, while
        // rank 7, never played, stays uncleared.
        Drop(typeof(ValhallaManager), "_valhallaData");
        Assert.True(ValhallaManager.RankIsCleared(8));
        Assert.False(ValhallaManager.RankIsCleared(7));

        uint place = 0;
        int score = 0;
        var user = new GalaxyID();
        // Zero entries before and after the user asks for the user's own entry only, and one frame
        // lets it arrive.
        GalaxyInstance.Stats().RequestLeaderboardEntriesAroundUser(LeaderboardManager.K_VALHALLA_LEADERBOARD, 0, 0);
        Frames(1);
        var details = new byte[21];
        uint size = 0;
        // Byte 0 of the details holds the rank, and bytes 1 to 4 hold the Int32 that CodeViking
        // builds from the first viking and whether it is alive.
        GalaxyInstance.Stats().GetRequestedLeaderboardEntryWithDetails(0, ref place, ref score, details, 21, ref size, ref user);
        Assert.Equal(8, details[0]);
        Assert.Equal(LeaderboardManager.CodeViking(Party.GetVikingData(0), Party.IsAlive(0)), System.BitConverter.ToInt32(details, 1));
        int parts = host.Run.Level.Stage;
        // The score lies between the score for rank 8 at the stage reached with no XP and the same
        // with all XP gained except the 2000 reward.
        Assert.InRange(score, LeaderboardManager.CalculateScore(8, parts, 0, 0), LeaderboardManager.CalculateScore(8, parts, xp.Sum() - 2000, 0));
        Assert.Equal(1u, place);
    }

    [Theory]
    [InlineData(new[] { 1, 2, 3 }, 3)]
    [InlineData(new[] { 1, 2, 3, 4 }, 4)]
    [InlineData(new[] { 5, 6 }, 0)]
    [InlineData(new[] { 4, 8, 9 }, 9)]
    public void TheHighestRankCountsABlockOfFourOnlyOnceTheGatewayBeforeItIsCleared(int[] cleared, int highest)
    {
        foreach (int rank in cleared)
        {
            ValhallaManager.ClearRank(rank);
        }
        // Ranks count in blocks of four, and a block counts only once the rank just before it is
        // cleared: {5, 6} gives 0 because 4 is not cleared, while {4, 8, 9} gives 9 because 4
        // opens 5 to 8 and 8 opens 9.
        Assert.Equal(highest, ValhallaManager.MaxRank);
    }

    [Theory]
    [InlineData(1, "XpReward:600,PARTY_ON_SHIP|GoldReward:400", "")]
    [InlineData(5, "XpReward:1400,PARTY_ON_SHIP|GoldReward:800|HatValhallaReward: ranks:{1} chances:{25%}", "")]
    [InlineData(6, "XpReward:1600,PARTY_ON_SHIP|GoldReward:1000|HatValhallaReward: ranks:{1} chances:{50%}", "BlueBackpack")]
    [InlineData(8, "XpReward:2000,PARTY_ON_SHIP|GoldReward:1500|HatValhallaReward: ranks:{1} chances:{100%}", "BlueBackpack")]
    [InlineData(13, "XpReward:2000,PARTY_ON_SHIP|GoldReward:1500|HatValhallaReward: ranks:{2,2} chances:{25%}", "Fog")]
    [InlineData(14, "XpReward:2000,PARTY_ON_SHIP|GoldReward:1500|HatValhallaReward: ranks:{2,2} chances:{50%}", "Anomaly")]
    [InlineData(26, "XpReward:2000,PARTY_ON_SHIP|GoldReward:1500|HatValhallaReward: ranks:{3,3,3} chances:{50%}", "Fog")]
    public void RanksGiveRewardsAndModifiersByBlocksOfFour(int rank, string rewards, string mood)
    {
        var level = new ValhallaManager.ValhallaLevel(rank);
        // XP grows by 200 per rank, from 600 at rank 1 to 2000 at rank 8, and then stays there;
        // the hat reward first appears at rank 5 with a 25% chance that rises by 25 points per
        // rank.
        Assert.Equal(rewards, string.Join("|", Enumerable.Range(0, level.RewardsCount).Select(i => level.GetReward(i).Description)));
        IModifiersDefinition modifiers = level.Modifiers;
        // The names of the active modifiers are concatenated, so an empty string means that none
        // is active.
        Assert.Equal(mood, (modifiers.BlueBackpack.IsActive ? "BlueBackpack" : string.Empty) + (modifiers.Fog.IsActive ? "Fog" : string.Empty) + (modifiers.Anomaly.IsActive ? "Anomaly" : string.Empty));
        Assert.Equal("VALHALLA" + rank, level.Name);
    }
}
