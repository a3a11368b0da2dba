/*
 * Checks each viking class's skill on a board played from text moves. A table maps each class to a
 * party setup, the moves, the caster's final cell, its maximum energy and a check of the board.
 * The theory runs one entry and also asserts that a cast costs exactly one energy. The facts cover
 * running out of energy, casts at invalid cells, and a skill that needs two taps.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class SkillTests : GameTest
{
    /// <summary>
    /// One class's cast: Party changes the party before play, Moves are handed to LevelHost.Play, X
    /// and Y give the caster's cell afterwards, Energy is its maximum energy and Check is the
    /// class's own assertion on the board.
    /// </summary>
    private class SkillCast
    {
        public Action Party;
        public string[] Moves;
        public int X, Y, Energy;
        public Action<BoardHost> Check;
    }

    /// <summary>
    /// Board rows are compared as strings; [3..] takes rows 3 and 4 and [2..4] rows 2 and 3, so
    /// Tank's two-row check shows that the board has five rows.
    /// </summary>
    private static readonly Dictionary<string, SkillCast> Casts = new Dictionary<string, SkillCast>
    {
        ["Shooter"] = new SkillCast
        {
            Party = () => { },
            Moves = new[] { "tap 0 2", "tap 4 3" },
            X = 0, Y = 2, Energy = 3,
            Check = host => Assert.Equal("+ + + + + + + V +", LevelHost.Rows(host)[3]),
        },
        ["Tank"] = new SkillCast
        {
            Party = () => LevelHost.PlutoInSlot(3),
            Moves = new[] { "drag 0 3 3 3", "tap 3 3", "drag 4 3 4 4" },
            X = 3, Y = 3, Energy = 2,
            Check = host => Assert.Equal(new[] { "+ + + T + + + V +", "+ + + + + + + + +" }, LevelHost.Rows(host)[3..]),
        },
        ["Sneaky"] = new SkillCast
        {
            Party = () => LevelHost.HireIntoSlot(CStore.Sneaky("Sneak", VikingColors.InitialSneaky), 3),
            Moves = new[] { "tap 0 3", "tap 4 2" },
            X = 0, Y = 3, Energy = 2,
            Check = host => Assert.Equal(new[] { "SH + F + + + S + C0", "SN + + + + + + V +" }, LevelHost.Rows(host)[2..4]),
        },
        ["Sniper"] = new SkillCast
        {
            Party = () => LevelHost.HireIntoSlot(CStore.Sniper("Snipe", VikingColors.InitialSniper), 3),
            Moves = new[] { "tap 0 3", "tap 0 3" },
            X = 0, Y = 3, Energy = 2,
            Check = host =>
            {
                // The sniper stays in its cell, and the target at (7, 3) is left with the life
                // written as 3 - 2, that is 1.
                Assert.Equal("SNP + + + + + + V +", LevelHost.Rows(host)[3]);
                Assert.Equal(3 - 2, LevelHost.Life(host, 7, 3));
            },
        },
        ["Mechanic"] = new SkillCast
        {
            Party = () => LevelHost.HireIntoSlot(CStore.Valkyrie("Val", VikingColors.InitialValkyrie), 3),
            Moves = new[] { "tap 0 3", "tap 0 2" },
            X = 0, Y = 3, Energy = 2,
            Check = host =>
            {
                // The cast on the viking at (0, 2) leaves it with exactly one status, a shield.
                IPieceStatusContainer status = LevelHost.Viking(host, 0, 2).Status;
                Assert.Equal(1, status.Count);
                Assert.IsType<LogicPiece.ShieldStatus>(status[0].Status);
            },
        },
        ["Berzerker"] = new SkillCast
        {
            Party = () => LevelHost.HireIntoSlot(CStore.Berzerker("Bjorn", VikingColors.InitialBerzerker), 3),
            Moves = new[] { "tap 0 3", "drag 0 3 0 4" },
            X = 0, Y = 4, Energy = 1,
            Check = host => Assert.Equal(new[] { "+ + + + PT + + V +", "BZ + + + + + + + +" }, LevelHost.Rows(host)[3..]),
        },
    };

    [Theory]
    [InlineData("Shooter")]
    [InlineData("Tank")]
    [InlineData("Sneaky")]
    [InlineData("Sniper")]
    [InlineData("Mechanic")]
    [InlineData("Berzerker")]
    public void EveryClassCastsItsSkillOnTheBoard(string vikingClass)
    {
        SkillCast cast = Casts[vikingClass];
        // The party setup runs before Play, so the hired or moved viking is on the board when the
        // moves start.
        cast.Party();

        BoardHost host = LevelHost.Play(cast.Moves);

        LogicVikingPiece caster = LevelHost.Viking(host, cast.X, cast.Y);
        // The maximum matches the table, and the current energy is one below it after the single
        // cast.
        Assert.Equal(cast.Energy, caster.Energy.Maximum);
        Assert.Equal(cast.Energy - 1, caster.Energy.Current);
        cast.Check(host);
    }

    [Fact]
    public void SelectingAVikingNeedsEnergy()
    {
        // The viking at (0, 2) is selected and sent to a target three times, spending all of its
        // energy, so the last tap on it no longer selects it.
        BoardHost host = LevelHost.Play("tap 0 2", "tap 2 2", "tap 0 2", "tap 5 1", "tap 0 2", "tap 8 2", "tap 0 2");
        LogicVikingPiece thork = LevelHost.Viking(host, 0, 2);

        Assert.Equal(0, thork.Energy.Current);
        Assert.False(host.Run.HasSelectedViking);
        // With nothing selected, a tap at (6, 1) leaves the piece there unchanged.
        LevelHost.Tap(host, 6, 1);
        Assert.IsType<LogicPutridPiece>(LevelHost.At(host, 6, 1));
    }

    [Fact]
    public void InvalidCastPositionsCancelTheSelectionWithoutSpendingEnergy()
    {
        LevelHost.HireIntoSlot(CStore.Berzerker("Bjorn", VikingColors.InitialBerzerker), 3);
        // Tapping (1, 1) is not a valid target for the viking at (0, 2), and dragging the
        // berzerker onto the occupied (0, 2) is not valid either; both end the selection, leave
        // row 2 unchanged and keep full energy.
        BoardHost host = LevelHost.Play("tap 0 2", "tap 1 1", "tap 2 2", "tap 0 3", "drag 0 3 0 2");

        Assert.False(host.Run.HasSelectedViking);
        Assert.Equal("SH + F + N + S + C0", LevelHost.Rows(host)[2]);
        Assert.Equal(3, LevelHost.Viking(host, 0, 2).Energy.Current);
        Assert.Equal(1, LevelHost.Viking(host, 0, 3).Energy.Current);

        // A drag that ends where it started also cancels the selection, and the berzerker keeps
        // its cell and its one energy.
        LevelHost.Tap(host, 0, 3);
        host.Run.Drag(new PiecePosition(0, 3), new PiecePosition(0, 4), new PiecePosition(0, 3));
        Frames(3);
        Assert.False(host.Run.HasSelectedViking);
        Assert.IsType<LogicVikingBerzerkerPiece>(LevelHost.At(host, 0, 3));
        Assert.Equal(1, LevelHost.Viking(host, 0, 3).Energy.Current);
    }

    [Fact]
    public void TwoStepSkillKeepsItsSelectionUntilTheSecondTap()
    {
        LevelHost.PlutoInSlot(3);
        // After the tank is dragged to (3, 3) and selected, the first tap at (4, 3) keeps it
        // selected and leaves the piece there untouched; only the second tap, at (4, 4), ends the
        // cast.
        BoardHost host = LevelHost.Play("drag 0 3 3 3", "tap 3 3", "tap 4 3");

        Assert.True(host.Run.HasSelectedViking);
        Assert.IsType<LogicPutridPiece>(LevelHost.At(host, 4, 3));
        LevelHost.Tap(host, 4, 4);

        Assert.False(host.Run.HasSelectedViking);
        Assert.Equal(new[] { "+ + + T + + + V +", "+ + + + + + + + +" }, LevelHost.Rows(host)[3..]);
    }
}
