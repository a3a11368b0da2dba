/*
 * Plays levels end to end through Program.Play. LevelHost selects a level and feeds command lines
 * ("drag x1 y1 x2 y2", "tap x y", "item n") as a text reader. It captures what the game writes and
 * returns the BoardHost, so a test can keep playing with Drag and Tap, which call the run directly
 * and step frames until the host is idle. Board state is read back either as DebugState rows
 * captured from Console.Error or as the piece at an (x, y) cell. Party and backpack changes made
 * before Play show up in the played level: in these tests a viking put in party slot n starts at x
 * = 0 on row n.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Plays levels through the start (Program.Play and its BoardHost) as the host does, and keeps
/// playing a returned host with the moves the host reads.
/// </summary>
internal static class LevelHost
{
    public const string FirstLevel = "Act1Level1-1";

    /// <summary>
    /// ChooseLevel must return true before Program.Play starts, or the test fails here. Each move
    /// becomes one input line. With no moves the reader is empty, so the level starts and nothing
    /// is played.
    /// </summary>
    public static BoardHost Play(string level, out string output, params string[] moves)
    {
        Assert.True(BoardHost.ChooseLevel(level));
        var writer = new StringWriter();
        BoardHost host = Program.Play(new StringReader(string.Join("\n", moves)), writer);
        output = writer.ToString();
        return host;
    }

    /// <summary>
    /// Shortcut that always plays FirstLevel and throws the written output away.
    /// </summary>
    public static BoardHost Play(params string[] moves)
    {
        string output;
        return Play(FirstLevel, out output, moves);
    }

    /// <summary>
    /// Drives the run directly rather than through the text reader. Coordinates are (column x, row
    /// y), the same order as the "drag" command, and Settle lets the move finish before the test
    /// reads anything.
    /// </summary>
    public static void Drag(BoardHost host, int x1, int y1, int x2, int y2)
    {
        host.Run.Drag(new PiecePosition(x1, y1), new PiecePosition(x2, y2));
        Settle(host);
    }

    public static void Tap(BoardHost host, int x, int y)
    {
        host.Run.Tap(new PiecePosition(x, y));
        Settle(host);
    }

    /// <summary>
    /// Steps frames until the host's move has finished. The first frame lets the move begin before
    /// Busy is read, so a move that only turns busy on its first update is not mistaken for a
    /// finished one. The last frame gives one more update after Busy clears. The loop has no limit,
    /// so a host that stays Busy keeps the test running.
    /// </summary>
    private static void Settle(BoardHost host)
    {
        Program.RunFrames(1);
        while (host.Busy)
        {
            Program.RunFrames(1);
        }
        Program.RunFrames(1);
    }

    /// <summary>The board as its own DebugState shows it, one string a row.</summary>
    public static string[] Rows(BoardHost host)
    {
        // DebugState writes to Console.Error, so a StringWriter is swapped in while it runs. The
        // finally block puts the real stream back even if DebugState throws, so later tests still
        // log normally.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            host.Run.Board.DebugState();
        }
        finally
        {
            Console.SetError(error);
        }
        // Drops the "[Log] " prefixes, splits on '\n', trims each row and skips blank ones.
        // Because of the trim, a printed row ending in " \n" comes back without its trailing space
        // and compares equal to a FirstBoard entry.
        return log.ToString().Replace("[Log] ", string.Empty)
            .Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(row => row.Trim())
            .Where(row => row.Length > 0)
            .ToArray();
    }

    public static IPiece At(BoardHost host, int x, int y)
    {
        return host.Run.Board.GetPiece(new PiecePosition(x, y));
    }

    public static LogicVikingPiece Viking(BoardHost host, int x, int y)
    {
        // Fails the test unless the cell holds a viking piece, so callers can read VikingData
        // without a cast.
        return Assert.IsAssignableFrom<LogicVikingPiece>(At(host, x, y));
    }

    public static int Life(BoardHost host, int x, int y)
    {
        // Works for any piece that has life, viking or monster, and returns only its current life.
        return Assert.IsAssignableFrom<ILogicLifePiece>(At(host, x, y)).Life.CurrentLife;
    }

    /// <summary>Puts Pluto, the tank of the starting pool, in a party slot as the party screen's drag does.</summary>
    public static void PlutoInSlot(int slot)
    {
        IVikingParty party = PartyManager.Party;
        IVikingData pluto = party.Pool.Single(data => data.Name == "Pluto");
        Assert.True(party.IsOpenSlot(slot));
        // SetViking takes a one-based pool number, hence IndexOf + 1. With the starting pool
        // [Thork, Pluto], Pluto is index 1 and is set as 2.
        party.SetViking(slot, party.Pool.IndexOf(pluto) + 1);
    }

    /// <summary>Gives the party a new viking as a viking reward does and puts it in an open slot.</summary>
    public static void HireIntoSlot(IVikingData viking, int slot)
    {
        IVikingParty party = PartyManager.Party;
        new VikingReward(viking).Give();
        Assert.True(party.IsOpenSlot(slot));
        // Relies on Give appending the new viking to the pool. Pool.Count is then the one-based
        // number of that last entry.
        party.SetViking(slot, party.Pool.Count);
    }
}

public class LevelPlayTests : GameTest
{
    /// <summary>
    /// Rows run from y = 0 at the top to y = 4. Within a row, the space-separated tokens are
    /// columns x = 0 to 8. A drag to x = 9 runs past the last column.
    /// </summary>
    private static readonly string[] FirstBoard =
    {
        "+ + + + + + + RS +",
        "+ + + + + B PT + +",
        "SH + F + N + S + C0",
        "+ + + + PT + + V +",
        "+ + + + + + + + +",
    };

    [Fact]
    public void ChosenLevelStartsOnTheLayoutOfItsFirstPart()
    {
        string output;
        BoardHost host = LevelHost.Play(LevelHost.FirstLevel, out output);

        // The printed board keeps each row's trailing space before the newline, so the output is
        // matched with " \n" joins. Rows returns the same rows trimmed.
        Assert.StartsWith("part 1 of Act1Level1-1", output);
        Assert.Contains(string.Join(" \n", FirstBoard) + " \n", output);
        Assert.Equal(FirstBoard, LevelHost.Rows(host));
        Assert.Equal("Thork", LevelHost.Viking(host, 0, 2).VikingData.Name);
        Assert.IsType<LogicVulcanPiece>(LevelHost.At(host, 7, 3));
    }

    [Fact]
    public void LevelNotInTheDataIsNotChosen()
    {
        Assert.False(BoardHost.ChooseLevel("Act9Level9-9"));
    }

    [Fact]
    public void GeneratedPartKeepsItsCapsAndLaneBalances()
    {
        // This level is generated rather than laid out. Twenty seeds are tried, and each rule is
        // checked on every board they produce.
        Assert.True(BoardHost.ChooseLevel("Act1Level1-2"));
        var seen = new HashSet<PieceUtils.EType>();
        for (int seed = 1; seed <= 20; seed++)
        {
            // Seeding Unity's random generator makes each run's board repeatable, so a failing
            // seed can be reproduced.
            UnityEngine.Random.InitState(seed);
            // Builds the run directly, without Program.Play, so only generation is tested and no
            // input is read.
            var run = new CRun();
            run.Start();
            ILogicBoard board = run.Board;
            var counts = new Dictionary<PieceUtils.EType, int>();
            foreach (IPiece piece in board)
            {
                PieceUtils.EType type = PieceUtils.ToEnum(piece);
                int x = piece.Position.X, y = piece.Position.Y;
                counts[type] = counts.TryGetValue(type, out int n) ? n + 1 : 1;
                seen.Add(type);
                // Column rules: x = 1 must be empty; in columns 2 to 8, row 0 may hold only an
                // empty cell or a north wooden trap; the other rows of those columns may hold only
                // empty cells, the two snails or a gold flower. Column 0 is not checked.
                if (x == 1)
                {
                    Assert.Equal(PieceUtils.EType.EMPTY, type);
                }
                else if (x >= 2 && x < 9 && y == 0)
                {
                    Assert.Contains(type, new[] { PieceUtils.EType.EMPTY, PieceUtils.EType.WOODEN_TRAP_NORTH });
                }
                else if (x >= 2 && x < 9)
                {
                    Assert.Contains(type, new[] { PieceUtils.EType.EMPTY, PieceUtils.EType.MUTANT_SNAIL, PieceUtils.EType.VULCAN_SNAIL, PieceUtils.EType.GOLD_FLOWER });
                }
            }
            // Per-board caps: at most 4 mutant snails, 2 vulcan snails and 2 gold flowers.
            Assert.InRange(counts.GetValueOrDefault(PieceUtils.EType.MUTANT_SNAIL), 0, 4);
            Assert.InRange(counts.GetValueOrDefault(PieceUtils.EType.VULCAN_SNAIL), 0, 2);
            Assert.InRange(counts.GetValueOrDefault(PieceUtils.EType.GOLD_FLOWER), 0, 2);
            // At most two statuses, and each one is a spike trap on row 0.
            Assert.InRange(board.Status.Count, 0, 2);
            for (int i = 0; i < board.Status.Count; i++)
            {
                Assert.IsType<SpikeTrap>(board.Status[i].Status);
                Assert.Equal(0, board.Status[i].Position.Y);
            }
            run.Finish();
        }
        // Across the twenty seeds at least one mutant snail and one north trap must appear. An
        // all-empty generator could pass the checks above, but not this one.
        Assert.Contains(PieceUtils.EType.MUTANT_SNAIL, seen);
        Assert.Contains(PieceUtils.EType.WOODEN_TRAP_NORTH, seen);
    }

    [Fact]
    public void DraggedVikingWalksUntilBlockedAndBreaksThePieceInFront()
    {
        string output;
        // Thork, dragged from x = 0 toward x = 5, stops at x = 1 because x = 2 is occupied, and he
        // breaks the flower there.
        BoardHost host = LevelHost.Play(LevelHost.FirstLevel, out output, "drag 0 2 5 2");

        Assert.Equal("+ SH + + N + S + C0", LevelHost.Rows(host)[2]);
        Assert.Contains("destroyed LogicGoldFlowerPiece at [2,2]", output);
    }

    [Fact]
    public void ExperienceOfEachMoveGoesToItsVikingAndIsShownAfterTheMoves()
    {
        // Slot 3 makes Pluto start at (0, 3), where the first drag picks him up.
        LevelHost.PlutoInSlot(3);
        string output;
        LevelHost.Play(LevelHost.FirstLevel, out output, "drag 0 3 9 3", "drag 0 2 5 2");

        Assert.Contains("Pluto: " + (180 + 10) + " XP, level 1", output);
        Assert.Contains("Thork: 10 XP, level 1", output);
    }

    [Fact]
    public void OnlyAVikingDraggedEastwardMoves()
    {
        // Only the first drag moves anything (Thork from x = 0 to 1). The others are westward,
        // start on a cell with no viking (x = 2), or are vertical, and all are ignored. An empty
        // command queue shows that no command from them was left pending.
        BoardHost host = LevelHost.Play("drag 0 2 1 2", "drag 1 2 0 2", "drag 2 2 6 2", "drag 1 2 1 3");

        Assert.Equal("+ SH F + N + S + C0", LevelHost.Rows(host)[2]);
        Assert.Equal(0, host.Run.Board.GameStack.CommandsQueueCount);
    }

    [Fact]
    public void TappingAMonsterShowsItsDescription()
    {
        string output;
        // The cell (7, 0) holds a monster. Tapping it prints that monster's description as a
        // message line.
        LevelHost.Play(LevelHost.FirstLevel, out output, "tap 7 0");
        Assert.Contains("message: Steals a backpack item from a viking beside it.", output);
    }

    [Fact]
    public void MonstersStrikeAVikingBesideThemAndReactToItsHits()
    {
        LevelHost.PlutoInSlot(3);
        // The second drag starts at x = 3, where the first one stopped Pluto. Afterwards the piece
        // at x = 6 has lost 1 twice from its 6, and the vulcan at x = 7 has lost 1 from its 3.
        BoardHost host = LevelHost.Play("drag 0 3 9 3", "drag 3 3 9 3");

        Assert.Equal("+ + + + + + T V +", LevelHost.Rows(host)[3]);
        Assert.Equal(6 - 1 - 1, LevelHost.Life(host, 6, 3));
        Assert.Equal(3 - 1, LevelHost.Life(host, 7, 3));
    }

    [Fact]
    public void AdjacentMonsterStrikesANewNeighbourOnceNotEveryTick()
    {
        LevelHost.PlutoInSlot(3);
        // Pluto stops at x = 3 beside the piece at x = 4. The two later drags move Thork on row 2,
        // and Pluto's single loss of 1 shows that the neighbour struck only when he arrived, not
        // again on each later move.
        BoardHost host = LevelHost.Play("drag 0 3 3 3", "drag 0 2 1 2", "drag 1 2 2 2");

        Assert.IsType<LogicPutridPiece>(LevelHost.At(host, 4, 3));
        Assert.Equal(6 - 1, LevelHost.Life(host, 3, 3));
    }

    [Fact]
    public void EldaLixStealsABackpackItemFromAVikingBesideIt()
    {
        // Slot 0 is not open by default (the ship screen test finds it locked), so the upgrade is
        // acquired first, or PlutoInSlot's open-slot assertion fails.
        PartyManager.Party.Ship.Acquire(ShipUpgradeFactory.WiderDeck);
        LevelHost.PlutoInSlot(0);
        Backpack.Instance.GiveItem(ItemFactory.SmallLifePotion);
        Backpack.Instance.GiveItem(ItemFactory.SmallEnergyPotion);

        // Pluto ends at x = 6 beside the thief, and of the two items given only one is left.
        BoardHost host = LevelHost.Play("drag 0 0 6 0");

        Assert.IsType<CLogicVikingTankPiece>(LevelHost.At(host, 6, 0));
        Assert.Equal(1, Backpack.Instance.Count);
    }

    [Fact]
    public void BrokenTrapShootsOnlyTheFirstPieceInItsSightLine()
    {
        // Slot 4 is locked by default, so it is opened first for Pluto to start on row 4.
        PartyManager.Party.Ship.Acquire(ShipUpgradeFactory.Sidecar);
        LevelHost.PlutoInSlot(4);
        string output;
        // Pluto waits at (4, 4) under the trap at (4, 2). With (4, 3) empty, the trap's shot
        // reaches Pluto for 1, while the piece at (6, 1) is still there afterwards.
        BoardHost host = LevelHost.Play(LevelHost.FirstLevel, out output, "drag 0 4 4 4", "drag 0 2 9 2", "drag 1 2 9 2");
        Assert.Contains("destroyed LogicWoodenTrapPiece at [4,2]", output);

        Assert.True(LevelHost.At(host, 4, 3).IsEmpty);
        Assert.Equal(6 - 1, LevelHost.Life(host, 4, 4));
        Assert.IsType<LogicPutridPiece>(LevelHost.At(host, 6, 1));
    }

    [Fact]
    public void SpikeRisesAfterAPlayerMoveAndHitsThePieceOnIt()
    {
        LevelHost.PlutoInSlot(3);
        BoardHost host = LevelHost.Play();
        // The spike is added by hand once the level has started.
        host.Run.Board.Status.AddSpikeTrap(new PiecePosition(1, 3));

        // Entering the spike's cell does not hurt Pluto; the life is still 6.
        LevelHost.Drag(host, 0, 3, 1, 3);
        Assert.Equal(6, LevelHost.Life(host, 1, 3));
        // This tap pair on row 2 is the player move after which the spike rises and costs Pluto 2.
        LevelHost.Tap(host, 0, 2);
        LevelHost.Tap(host, 2, 2);
        Assert.Equal(6 - 2, LevelHost.Life(host, 1, 3));
    }

    [Fact]
    public void PoisonCloudHurtsWhatEntersAndStaysUntilItsMovesRunOut()
    {
        LevelHost.PlutoInSlot(3);
        BoardHost host = LevelHost.Play();
        ILogicBoard board = host.Run.Board;
        // The cloud lasts two player moves. Entering costs 1; the next move costs 1 more and
        // removes the cloud (count 0); a third move changes nothing.
        board.Status.AddPoisonCloud(new PiecePosition(1, 3), board.Duration.PlayerMoves(2));

        LevelHost.Drag(host, 0, 3, 1, 3);
        Assert.Equal(6 - 1, LevelHost.Life(host, 1, 3));
        LevelHost.Drag(host, 0, 2, 1, 2);
        Assert.Equal(6 - 2, LevelHost.Life(host, 1, 3));
        Assert.Equal(0, board.Status.Count);
        LevelHost.Drag(host, 1, 2, 2, 2);
        Assert.Equal(6 - 2, LevelHost.Life(host, 1, 3));
    }

    [Fact]
    public void AnomalyBlastsItsCellWhenItsPlayerMovesRunOut()
    {
        LevelHost.PlutoInSlot(3);
        BoardHost host = LevelHost.Play();
        ILogicBoard board = host.Run.Board;
        // The anomaly sits on Pluto's cell with a strength of 1 and a two-move duration. Each pair
        // of taps below is one player move.
        board.Status.AddAnomaly(new PiecePosition(0, 3), 1, board.Duration.PlayerMoves(2));

        LevelHost.Tap(host, 0, 2);
        LevelHost.Tap(host, 7, 3);
        // After one move the anomaly is still there and has done nothing.
        Assert.Equal(1, board.Status.Count);
        Assert.Equal(6, LevelHost.Life(host, 0, 3));
        LevelHost.Tap(host, 0, 2);
        LevelHost.Tap(host, 2, 2);
        Assert.Equal(0, board.Status.Count);
        // The second move ends its duration: it disappears and Pluto loses 1.
        Assert.Equal(6 - 1, LevelHost.Life(host, 0, 3));
    }

    [Fact]
    public void SpiderAdvancesOnAPlayerMoveUnlessItsWayIsBlocked()
    {
        // Seed 3 with Valhalla rank 1 generates a board with one spider free to move from (3, 3)
        // into the empty (2, 3), and one blocked at (6, 2) by the occupied (5, 2).
        UnityEngine.Random.InitState(3);
        BoardHost.ChooseValhalla(1);
        BoardHost host = Program.Play(new StringReader(string.Empty), TextWriter.Null);
        IPiece free = LevelHost.At(host, 3, 3), blocked = LevelHost.At(host, 6, 2);
        Assert.IsType<LogicSpiderPiece>(free);
        Assert.IsType<LogicSpiderPiece>(blocked);
        Assert.True(LevelHost.At(host, 2, 3).IsEmpty);
        Assert.False(LevelHost.At(host, 5, 2).IsEmpty);

        LevelHost.Drag(host, 0, 2, 1, 2);

        // Assert.Same checks that the very same objects moved or stayed, not just that some spider
        // occupies each cell.
        Assert.Same(free, LevelHost.At(host, 2, 3));
        Assert.Same(blocked, LevelHost.At(host, 6, 2));
    }

    [Fact]
    public void ToxicSpiderAdvancingOnAVikingStrikesAsItsAttack()
    {
        LevelHost.PlutoInSlot(3);
        BoardHost host = LevelHost.Play();
        ILogicBoard board = host.Run.Board;
        // The spider is placed by hand at (1, 3), next to Pluto at (0, 3). OnAttack counts each
        // attack it makes.
        var spider = new LogicToxicSpiderPiece(new PiecePosition(1, 3), board);
        board.SetPiece(spider);
        int attacks = 0;
        spider.OnAttack.Register(() => attacks++);

        // Two tap pairs make two player moves. Each move the spider strikes Pluto for 2 (6 - 2 -
        // 2), and the attack event fires both times.
        LevelHost.Tap(host, 0, 2);
        LevelHost.Tap(host, 2, 2);
        LevelHost.Tap(host, 2, 2);
        LevelHost.Tap(host, 4, 2);

        Assert.Equal(6 - 2 - 2, LevelHost.Life(host, 0, 3));
        Assert.Equal(2, attacks);
    }

    [Fact]
    public void BrokenGoldPieceDropsItsBalanceAndATapCollectsIt()
    {
        string output;
        // Breaking the flower leaves two coins at (2, 2), and tapping that cell collects both.
        // Gold goes from 5 to 10, matching the printed "gold +5 = 10", and the tap leaves no
        // viking selected.
        BoardHost host = LevelHost.Play(LevelHost.FirstLevel, out output, "drag 0 2 5 2", "tap 2 2");
        List<IDrop> drops = host.Run.Board.GetDrops(new PiecePosition(2, 2));

        Assert.Equal(new[] { "Gold_Coin", "Gold_Coin" }, drops.Select(drop => drop.Name));
        Assert.All(drops, drop => Assert.True(drop.IsCollected));
        Assert.Equal(10ul, PartyManager.Party.Economy.Gold);
        Assert.Contains("gold +5 = 10", output);
        Assert.False(host.Run.HasSelectedViking);
    }

    [Fact]
    public void DropsAreCollectedByAPieceEnteringTheirCell()
    {
        // Thork walking onto (2, 2) collects its coins without any tap.
        BoardHost host = LevelHost.Play("drag 0 2 5 2", "drag 1 2 2 2");

        Assert.Equal("+ + SH + N + S + C0", LevelHost.Rows(host)[2]);
        Assert.All(host.Run.Board.GetDrops(new PiecePosition(2, 2)), drop => Assert.True(drop.IsCollected));
        Assert.Equal(10ul, PartyManager.Party.Economy.Gold);
    }

    [Fact]
    public void DropsLeftOnTheBoardAreCollectedWhenThePartEnds()
    {
        string output;
        // These moves break the piece at (5, 1), leaving six uncollected drops in its cell. The
        // final drag after them ends the first part.
        BoardHost host = LevelHost.Play(LevelHost.FirstLevel, out output, "tap 0 2", "tap 5 1", "drag 0 2 9 2", "drag 1 2 9 2", "drag 3 2 9 2", "drag 5 2 9 2", "tap 8 2");
        List<IDrop> bushDrops = host.Run.Board.GetDrops(new PiecePosition(5, 1)).ToList();
        Assert.Equal(6, bushDrops.Count);
        Assert.All(bushDrops, drop => Assert.False(drop.IsCollected));
        ulong gold = PartyManager.Party.Economy.Gold;

        LevelHost.Drag(host, 7, 2, 9, 2);

        // Stage 1 shows the run has moved past the first part; the drops left there were collected
        // on the way, adding 30 gold.
        Assert.Equal(1, host.Run.Level.Stage);
        Assert.All(bushDrops, drop => Assert.True(drop.IsCollected));
        Assert.Equal(gold + 30ul, PartyManager.Party.Economy.Gold);
    }

    [Fact]
    public void ItemDroppedIntoAFullBackpackTurnsIntoGold()
    {
        // Fills every open slot so the next item cannot be stored.
        for (int i = 0; i < Backpack.Instance.OpenSlots; i++)
        {
            Backpack.Instance.GiveItem(ItemFactory.SmallEnergyPotion);
        }
        Assert.True(Backpack.Instance.IsFull);
        BoardHost host = LevelHost.Play();
        // Seeding after Play fixes the drop roll without changing the layout, which is already
        // set.
        UnityEngine.Random.InitState(5);

        LevelHost.Tap(host, 0, 2);
        LevelHost.Tap(host, 8, 2);
        // The single drop must be one of the four potion names.
        IDrop drop = Assert.Single(host.Run.Board.GetDrops(new PiecePosition(8, 2)));
        Assert.Contains(drop.Name, new[] { "HealthSmall", "HealthMinor", "EnergySmall", "EnergyMinor" });
        LevelHost.Tap(host, 8, 2);

        Assert.True(drop.IsCollected);
        // Collecting it with a full backpack gives 200 gold instead. Every slot still holds an
        // energy potion, so nothing was replaced.
        Assert.Equal(200ul, PartyManager.Party.Economy.Gold);
        Assert.Equal(Enumerable.Repeat(ItemFactory.SmallEnergyPotion, Backpack.Instance.OpenSlots), Enumerable.Range(0, Backpack.Instance.OpenSlots).Select(Backpack.Instance.GetItem));
    }

    [Fact]
    public void BackpackItemIsUsedThroughItsCasterAndATap()
    {
        LevelHost.PlutoInSlot(3);
        Backpack.Instance.GiveItem(ItemFactory.SmallLifePotion);

        // Pluto arrives at (3, 3) already down to 6 - 1, as in
        // AdjacentMonsterStrikesANewNeighbourOnceNotEveryTick. Life 6 afterwards and an empty
        // backpack show the potion was spent on him.
        BoardHost host = LevelHost.Play("drag 0 3 3 3", "item 1", "tap 3 3");

        Assert.Equal(6, LevelHost.Life(host, 3, 3));
        Assert.True(Backpack.Instance.IsEmpty);
    }

    [Fact]
    public void QuickUseItemActsAtOnceWithoutATarget()
    {
        LevelHost.PlutoInSlot(3);
        Backpack.Instance.GiveItem(ItemFactory.TimeMachineFoward);
        BoardHost host = LevelHost.Play();
        ILogicBoard board = host.Run.Board;
        board.Status.AddAnomaly(new PiecePosition(0, 3), 1, board.Duration.PlayerMoves(2));

        // Selecting a quick-use item uses it at once: nothing stays selected and the backpack
        // empties before any frame runs.
        host.SelectItem(0);
        Assert.Equal(-1, host.Run.SelectedItem);
        Assert.True(Backpack.Instance.IsEmpty);
        Frames(2);

        // After two frames the anomaly has run out its moves and blasted Pluto for 1, as it does
        // after two real moves.
        Assert.Equal(0, board.Status.Count);
        Assert.Equal(6 - 1, LevelHost.Life(host, 0, 3));
    }

    [Fact]
    public void ItemTappedOnAnInvalidTargetIsKept()
    {
        Backpack.Instance.GiveItem(ItemFactory.SmallLifePotion);

        // Tapping (0, 2) with the potion selected clears the selection but leaves the potion in
        // slot 0.
        BoardHost host = LevelHost.Play("item 1", "tap 0 2");

        Assert.Equal(-1, host.Run.SelectedItem);
        Assert.Equal(ItemFactory.SmallLifePotion, Backpack.Instance.GetItem(0));
    }
}
