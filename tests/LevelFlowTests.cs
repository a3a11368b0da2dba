/*
 * Plays levels through Program.Play, feeding it text commands fixed in advance or worked out from
 * the board at each read, and checks the printed lines together with the run, board, conditions
 * and party left behind. Play chooses the level, collects the output split into lines and returns
 * the host, whose Run tests then drive directly with Drag, ResetPart and Frames. PlayerInput
 * callbacks run on every read, so they double as probes recording state move by move. The expected
 * lengths of those records in the time-limit and beast tests imply that Play reads no further once
 * the level has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Input for Program.Play that is worked out move by move from the board, as a player looking at
/// it would; a null line ends the input.
/// </summary>
internal sealed class PlayerInput : TextReader
{
    /// <summary>
    /// Called on each read with the BoardHost found in the scene; the returned string is the
    /// command, and null ends the input.
    /// </summary>
    private readonly Func<BoardHost, string> _next;

    public PlayerInput(Func<BoardHost, string> next)
    {
        _next = next;
    }

    public override string ReadLine()
    {
        return _next(UnityEngine.Object.FindObjectOfType<BoardHost>());
    }
}

public class LevelFlowTests : GameTest
{
    // The README's inputs, a win of Act1Level1-1 and a fail of Act1Level1-3. Their outcome does not
    // depend on UnityEngine.Random: the lane Thork walks is laid out by the level, his hits never miss
    // nor crit, what is random (drops, the second part's outer lanes) stays off his way, and the Beast
    // comes in a living viking's lane, Thork's alone.
    public const string WinInput = "drag 0 2 9 2\ndrag 1 2 9 2\ndrag 3 2 9 2\ndrag 5 2 9 2\ndrag 7 2 9 2\ndrag 0 1 9 1\ndrag 3 1 9 1\ndrag 3 1 9 1\ndrag 6 1 9 1\n";
    public const string FailInput = "drag 0 2 7 2\ntap 7 2\ntap 4 4\ntap 7 2\ntap 3 0\n";

    private static IVikingParty Party
    {
        get { return PartyManager.Party; }
    }

    private static BoardHost Play(string level, TextReader input, out string[] output)
    {
        // The level must be choosable, or the test stops before anything is played.
        Assert.True(BoardHost.ChooseLevel(level));
        var writer = new StringWriter();
        BoardHost host = Program.Play(input, writer);
        // Splitting on '\n' leaves an empty last entry after a trailing newline; the assertions
        // filter or search, so it does no harm.
        output = writer.ToString().Split('\n');
        return host;
    }

    private static BoardHost Play(string level, string input, out string[] output)
    {
        return Play(level, new StringReader(input), out output);
    }

    private static PlayerInput Lines(Action<BoardHost> look, params string[] lines)
    {
        // next lives in the closure, so each read hands out the following line, and look runs
        // before every read, including one that returns null.
        int next = 0;
        return new PlayerInput(host =>
        {
            look(host);
            return next < lines.Length ? lines[next++] : null;
        });
    }

    private static ICondition Condition<T>(IConditionsCollection conditions)
    {
        // Single fails the test unless exactly one condition is of type T.
        return conditions.Single(c => c is T);
    }

    [Fact]
    public void TheWinInputAdvancesThroughBothPartsAndWinsWhenTheObjectivesHold()
    {
        string[] output;
        BoardHost host = Play("Act1Level1-1", WinInput, out output);

        Assert.True(host.Completed);
        Assert.False(host.Failed);
        // Stage counts from zero, so 1 is the second part, three rows high here.
        Assert.Equal(1, host.Run.Level.Stage);
        Assert.Equal(3, host.Run.Board.Rows);
        Assert.Equal(new[] { "part 1 of Act1Level1-1", "destroyed CLogicVikingShooterPiece at [9,2]", "part 1 ended", "part 2 of Act1Level1-1",
            "destroyed CLogicVikingShooterPiece at [9,1]", "level completed: Act1Level1-1" },
            output.Where(l => l.StartsWith("part ") || l.StartsWith("level ") || l.StartsWith("destroyed CLogicViking")));
    }

    [Fact]
    public void TheLevelFailsOnceItsTimeLimitHoldsAndNotBefore()
    {
        var failed = new List<bool>();
        string[] output;
        // The probe runs before each line: not failed at the start nor after waiting 2980, failed
        // after 2980 plus 30; a three-entry list means nothing is read after the fail.
        BoardHost host = Play("Act1Level1-2", Lines(h => failed.Add(h.Failed || Condition<SecondsCondition>(h.Run.Level.FailConditions).Completed), "wait 2980", "wait 30", "wait 1"), out output);

        Assert.Equal(new[] { false, false, true }, failed);
        Assert.True(host.Failed);
        Assert.False(host.Run.Level.Objectives.All);
        Assert.Contains("level failed: Act1Level1-2", output);
        Assert.DoesNotContain(output, l => l.StartsWith("level completed"));
    }

    [Fact]
    public void TheFailInputKillsThePartyAndRetryReplaysTheLevelFromItsFirstPart()
    {
        string[] output;
        BoardHost host = Play("Act1Level1-3", FailInput + "retry\n", out output);

        // The first part line after the death must be part 1, so retry restarted the level without
        // failing it.
        int death = Array.IndexOf(output, "the party is dead");
        Assert.True(death > 0);
        Assert.Equal("part 1 of Act1Level1-3", output.Skip(death).First(l => l.StartsWith("part ")));
        Assert.DoesNotContain("level failed: Act1Level1-3", output);
        Assert.Equal("SH + + + + + + + BS", LevelHost.Rows(host)[2]);
        Assert.False(host.Failed);
    }

    [Fact]
    public void OnATutorialLevelTheDeadPartyIsRevivedWithTheXpItHadWhenThePartStarted()
    {
        IVikingData thork = Party.Pool[0];
        int? xpAtPartStart = null;
        string[] output;
        BoardHost host = Play("Act1Level1-1", Lines(h =>
        {
            // XP is taken at the first read in Stage 1, the second part, so the last assertion
            // compares Thork's XP after revival with its value when that part began.
            if (h.Run.Level.Stage == 1 && xpAtPartStart == null)
            {
                xpAtPartStart = thork.XP;
            }
        }, "drag 0 2 9 2", "drag 1 2 9 2", "drag 3 2 9 2", "drag 5 2 9 2", "tap 7 2", "tap 7 3", "drag 7 2 9 2", "drag 0 1 9 1"), out output);

        Assert.Contains("the party is revived", output);
        Assert.Contains("message: Your vikings cannot fall here yet: the part starts again.", output);
        Assert.DoesNotContain("the party is dead", output);
        Assert.False(host.Failed);
        Assert.Equal(1, host.Run.Level.Stage);
        Assert.Equal(xpAtPartStart, thork.XP);
    }

    [Fact]
    public void RetryingAPartRevertsTheConditionsToTheSnapshotTakenAtItsStart()
    {
        string[] output;
        // The first five lines of the win input end the first part, leaving the run at the start
        // of the second.
        BoardHost host = Play("Act1Level1-1", string.Join("\n", WinInput.Split('\n').Take(5)), out output);
        ICondition moves = Condition<MovementsCondition>(host.Run.Level.FailConditions);
        ICondition advances = Condition<AdvancePartsCondition>(host.Run.Level.Objectives);
        string movesAtPartStart = moves.ProgressCode;
        string advancesAtPartStart = advances.ProgressCode;

        // Two moves into the second part change the move count and empty cell (4,1); Frames(30)
        // lets each move play out.
        host.Run.Drag(new PiecePosition(0, 1), new PiecePosition(9, 1));
        Frames(30);
        host.Run.Drag(new PiecePosition(3, 1), new PiecePosition(9, 1));
        Frames(30);
        Assert.NotEqual(movesAtPartStart, moves.ProgressCode);
        Assert.True(host.Run.Board.GetPiece(new PiecePosition(4, 1)).IsEmpty);

        // ResetPart must restore both progress codes and put the viking and the monster back on
        // their cells.
        host.Run.ResetPart();
        Assert.Equal(movesAtPartStart, moves.ProgressCode);
        Assert.Equal(advancesAtPartStart, advances.ProgressCode);
        Assert.Equal(1, host.Run.Level.Stage);
        Assert.True(host.Run.Board.GetPiece(new PiecePosition(0, 1)).IsViking);
        Assert.True(host.Run.Board.GetPiece(new PiecePosition(4, 1)).IsMonster);
    }

    [Fact]
    public void LevelOneTwoIsPlayedUnderFogAnomaliesAndTheBlueBackpack()
    {
        // A seeded board, on which Thork lives through the moves the modifiers need.
        UnityEngine.Random.InitState(1);
        var fogged = new List<PiecePosition[]>();
        var blueItems = new List<int>();
        bool anomaly = false;
        string[] output;
        BoardHost host = Play("Act1Level1-2", new PlayerInput(h =>
        {
            ILogicBoard board = h.Run.Board;
            // Indices 0 to 49 cover a ten-column, five-row board, column i % 10 and row i / 10, so
            // 23 is (3,2); the fogged cells are kept per read.
            fogged.Add(Enumerable.Range(0, 50).Select(i => new PiecePosition(i % 10, i / 10)).Where(FogLogic.Has).ToArray());
            PiecePosition viking = board.First(p => p.IsViking).Position;
            // No fogged cell may lie within VIEW_DISTANCE of the viking, measured as column plus
            // row distance.
            Assert.DoesNotContain(fogged.Last(), f => Math.Abs(f.X - viking.X) + Math.Abs(f.Y - viking.Y) <= FogModifier.VIEW_DISTANCE);
            blueItems.Add(BlueBackpackLogic.Count);
            anomaly |= Enumerable.Range(0, board.Status.Count).Any(i => board.Status[i].Status is Anomaly);
            // Reading stops once a blue item and an anomaly have both been seen, or after 21
            // reads; otherwise the viking walks to column 9 in its own row.
            return (blueItems.Last() > 0 && anomaly) || fogged.Count > 20 ? null : "drag " + viking.X + " " + viking.Y + " 9 " + viking.Y;
        }), out output);

        Assert.False(host.Failed);
        Assert.True(BlueBackpackLogic.IsActive);
        // The fog starts with three to six cells and ends with fewer, and the blue backpack goes
        // from empty to one item.
        Assert.InRange(fogged[0].Length, 3, 6);
        Assert.True(fogged.Last().Length < fogged[0].Length);
        Assert.Equal(0, blueItems[0]);
        Assert.Equal(1, blueItems.Last());
        Assert.True(anomaly);
    }

    [Fact]
    public void ClearingLevelOneOneClearsItsNodeGivesItsRewardsAndTheNextRunStartsFromTheSave()
    {
        WorldNode node = Resources.Load<WorldInstance>("Data/Worlds/Act1").Node(0);
        var gained = new List<int>();
        Party.Pool[0].OnXpChange.Register(gained.Add);
        string[] output;
        BoardHost host = Play("Act1Level1-1", WinInput, out output);
        Assert.True(host.Completed);
        Assert.True(Party.Progression.ClearedNode(node.SaveName));
        Assert.Contains(200, gained);
        int completed = Array.IndexOf(output, "level completed: Act1Level1-1");
        Assert.Contains(output.Skip(completed), l => l.StartsWith("gold +150 = "));
        Assert.Contains(ItemFactory.AllItems[1], Enumerable.Range(0, 5).Select(Backpack.Instance.GetItem));
        Assert.Contains(QuestSystem.MainQuests.All, q => q.name == "M01_SnailHunt");
        ulong gold = Party.Economy.Gold;
        int xp = Party.Pool[0].XP;

        // Resetting the engine, dropping the party and resetting the backpack leave only what was
        // saved, so the values read next must match those taken before.
        StandIn.Reset();
        Drop(typeof(PartyManager), "s_party");
        Backpack.ResetDefaultStub();
        Assert.Equal(gold, Party.Economy.Gold);
        Assert.Equal(xp, Party.Pool[0].XP);
        Assert.True(Party.Progression.ClearedNode(node.SaveName));
        Assert.Contains(ItemFactory.AllItems[1], Enumerable.Range(0, 5).Select(Backpack.Instance.GetItem));
        // Empty input only starts the level, whose output must show Thork's saved XP and level.
        host = Play("Act1Level1-1", string.Empty, out output);
        Assert.Contains("Thork: " + xp + " XP, level " + Party.Pool[0].CalculateLevel(), output);
    }

    [Fact]
    public void ASecondClearGivesTheRetryRewardsInsteadOfTheFirstOnes()
    {
        WorldNode node = Resources.Load<WorldInstance>("Data/Worlds/Act1").Node(0);
        var gold = new List<int>();
        Party.Economy.OnGoldValueChanged.Register(gold.Add);
        string[] output;
        Play("Act1Level1-1", WinInput, out output);
        Assert.Contains(150, gold);
        // Destroy acts at the end of the frame, so one frame runs before the next Play, leaving
        // the new host the only one to be found.
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<BoardHost>().gameObject);
        Frames(1);
        gold.Clear();

        BoardHost host = Play("Act1Level1-1", WinInput, out output);
        Assert.True(host.Completed);
        // A second clear pays 40 gold instead of the first clear's 150, and the node's clearance
        // count reaches 2.
        Assert.Contains(40, gold);
        Assert.DoesNotContain(150, gold);
        Assert.Equal(2, ((WorldProgression)Party.Progression).NodeClearance[node.SaveName]);
    }

    [Fact]
    public void ClearingEveryPieceGivesThePartyXpOnFiveLanePartsOnly()
    {
        var cleared = new List<uint>();
        var xp = new List<int>();
        Party.Pool[0].OnXpChange.Register(xp.Add);
        string[] output;
        // Empty input leaves the run on its first part, which the test then drives itself.
        BoardHost host = Play("Act1Level1-1", string.Empty, out output);
        host.Run.AllPiecesCleared.Register(cleared.Add);
        ClearBoard(host.Run.Board);
        Frames(5);
        // Clearing the first part raises AllPiecesCleared once with 400, and Thork gains 400 XP.
        Assert.Equal(new uint[] { 400 }, cleared);
        Assert.Contains(400, xp);

        host.Run.Drag(new PiecePosition(0, 2), new PiecePosition(9, 2));
        Frames(30);
        // Dragging Thork to column 9 ends the first part; the second has three lanes.
        Assert.Equal(1, host.Run.Level.Stage);
        Assert.Equal(3, host.Run.CurrentPart.Lanes);
        xp.Clear();
        ClearBoard(host.Run.Board);
        Frames(5);
        Assert.All(host.Run.Board, p => Assert.True(p.IsEmpty || p.IsViking));
        // Clearing the three-lane part leaves only empty and viking cells, yet raises no second
        // event and gives no 400 XP.
        Assert.Single(cleared);
        Assert.DoesNotContain(400, xp);
    }

    // Thork's blows, one a piece, as hard as its life.
    private static void ClearBoard(ILogicBoard board)
    {
        IPiece thork = board.Single(p => p.IsViking);
        // ToList takes the pieces before any hit, so the loop doesn't walk the board while hits
        // change it; every piece hit must be an ILogicLifePiece or the cast throws.
        foreach (IPiece piece in board.Where(p => !p.IsEmpty && !p.IsViking).ToList())
        {
            piece.Hit(thork, HitInfo.DefaultVikingHit(((ILogicLifePiece)piece).Life.CurrentLife));
        }
    }

    [Fact]
    public void TheBeastLosesGlobalLifePartAfterPartUntilItsDeathWhileThePartEventsRun()
    {
        var xp = new List<int>();
        Party.Pool[0].OnXpChange.Register(xp.Add);
        var lifeAtPartStart = new List<int>();
        int move = 0;
        string[] output;
        BoardHost host = Play("Act1Level1-3", new PlayerInput(h =>
        {
            // Each part Thork walks up to the beast, hits it until it flees, then walks out.
            if (move == 60)
            {
                return null;
            }
            // Every tenth read starts a part: the beast's global life is noted and Thork walks in
            // from column 0; the nine reads after keep dragging from column 7.
            if (move % 10 == 0)
            {
                lifeAtPartStart.Add(LogicBeastSnailPiece.GLOBAL_LIFE);
            }
            return move++ % 10 == 0 ? "drag 0 2 9 2" : "drag 7 2 9 2";
        }), out output);

        Assert.True(host.Completed);
        // The shared life falls by 8 a part, 40 to 8 over five parts; a sixth value would mean a
        // read after the level was completed.
        Assert.Equal(new[] { 40, 32, 24, 16, 8 }, lifeAtPartStart);
        // Four parts end and the fifth completes the level, each one destroying the beast at [8,2]
        // and showing its two messages.
        Assert.Equal(4, output.Count(l => l.EndsWith(" ended")));
        Assert.Equal(5, output.Count(l => l == "destroyed LogicBeastSnailPiece at [8,2]"));
        Assert.Contains("destroyed LogicPutridPiece at [4,4]", output);
        Assert.Equal(5, output.Count(l => l.StartsWith("message: A giant snail.")));
        Assert.Equal(5, output.Count(l => l == "message: The Beast is coming! Strike it before it strikes you."));
        Assert.True(xp.Count(d => d == 50) >= 5);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DialogBallonController>());
    }

    [Fact]
    public void TheBeastStrikesItsRowAfterNineMovesWithoutAHitAndEscapes()
    {
        Party.SetViking(3, 2);
        LogicBeastSnailPiece beast = null;
        var struck = new List<PiecePosition>();
        bool escaped = false;
        string[] output;
        BoardHost host = Play("Act1Level1-3", new PlayerInput(h =>
        {
            // Every read after the first returns null, so the input is a single drag.
            if (beast != null)
            {
                return null;
            }
            beast = (LogicBeastSnailPiece)h.Run.Board.Single(p => p.IsBoss);
            beast.OnTargetHit.Register(struck.Add);
            beast.OnEscape.Register(() => escaped = true);
            // The drag is made in a row other than the beast's, so the beast is never hit and
            // strikes only cell (0,row) of its own row.
            int free = beast.Position.Y == 2 ? 3 : 2;
            return "drag 0 " + free + " 9 " + free;
        }), out output);

        // beast is the reference taken at the first read; its position gives the row it struck and
        // escaped along.
        int row = beast.Position.Y;
        Assert.Equal(new[] { new PiecePosition(0, row) }, struck);
        Assert.True(escaped);
        Assert.Contains("destroyed LogicBeastSnailPiece at [8," + row + "]", output);
        Assert.Equal(1, host.Run.Level.Stage);
        // The viking in that row is dead while the run has reached the second part.
        Assert.False(Party.IsAlive(row));
    }
}
