/*
 * Tests party state: saving and reloading, clearing progress, editing slots on the ship screen,
 * and the rules for XP, levels and upgrades. The ship screen is a VikingList built from new
 * GameObjects, with private fields set by name. Shown reads where the list places a viking; DragTo
 * and OpenUpgrade start at that spot and drive the list's own drag and tap handlers. Dialogs
 * opened along the way are reached as the newest entry in DialogService.m_dialogs. Dropping
 * PartyManager's "s_party" field makes the next read of Party come from the save, which is how
 * persistence is checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartyTests : GameTest
{
    private static IVikingParty Party
    {
        // Reads PartyManager.Party on every access, so after s_party is dropped the reloaded party
        // is returned rather than a stale one.
        get { return PartyManager.Party; }
    }

    private static IVikingData Hire(string name, ETrait trait)
    {
        Party.AddVikingToPool(CStore.Shooter(name, VikingColors.RandomColors, trait));
        // Relies on AddVikingToPool appending, so Pool.Last() is the viking just hired.
        return Party.Pool.Last();
    }

    /// <summary>
    /// The party screen's viking list as the ship scene holds it, under the main camera (whose
    /// stand-in maps screen pixels to world units): the five party slots side by side in the
    /// upper half of the screen, on the ship's rect, and the pool's page below them.
    /// </summary>
    internal static VikingList ShipScreen()
    {
        // Tagged MainCamera so that Camera.main finds it when the list maps screen positions.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        VikingList list = new GameObject("VikingList").AddComponent<VikingList>();
        Set(list, "m_ship", new GameObject("Ship").AddComponent<Animator>());
        Set(list, "m_collection", new GameObject("Collection").AddComponent<Animator>());
        Set(list, "m_leftButton", new GameObject("Left").AddComponent<Animator>());
        Set(list, "m_leftButtonCollider", new GameObject("Left").AddComponent<BoxCollider>());
        Set(list, "m_rightButton", new GameObject("Right").AddComponent<Animator>());
        Set(list, "m_rightButtonCollider", new GameObject("Right").AddComponent<BoxCollider>());
        Set(list, "m_collectionAnchor", Placed(new Vector2(960, 270)));
        // The five party anchors sit where Slot places them, so DragTo(Slot(n)) lands on slot n.
        Set(list, "m_partySlots", Enumerable.Range(0, 5).Select(slot => Placed(Slot(slot))).ToList());
        // The rect covers the top half in viewport units (y from 0.5 to 1), so the slot anchors at
        // three quarters of the screen height lie inside it.
        Set(list, "m_shipRect", new Rect(0, 0.5f, 1, 0.5f));
        // One frame lets the list set itself up from the fields above before a test uses it.
        Frames(1);
        return list;
    }

    /// <summary>Taps a viking that the list shows, as its tap handler does in the ship's or the pool's rect.</summary>
    internal static UpgradeVikingDialog OpenUpgrade(VikingList list, IVikingData viking)
    {
        // The tap must be accepted, and the upgrade dialog it opens is then the newest dialog.
        Assert.True((bool)Call(list, "TryOpenUpgrade", Shown(list, viking)));
        Frames(1);
        return (UpgradeVikingDialog)DialogService.m_dialogs.Last();
    }

    internal static void Confirm()
    {
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
        // Confirms the newest dialog and gives five frames for the confirmed action to finish.
        Frames(5);
    }

    private static Vector2 Slot(int slot)
    {
        // Slot 2 is centred at width / 2; each step in slot number shifts x by a fifth of the
        // screen height. With a height of 1000, slot 0 is 400 left of centre and slot 4 is 400
        // right, all at y = 750.
        return new Vector2(Screen.width / 2 + Screen.height * (slot - 2) / 5f, Screen.height * 3 / 4f);
    }

    private static GameObject Placed(Vector2 position)
    {
        var go = new GameObject("Anchor");
        go.transform.position = position;
        return go;
    }

    private static Vector2 Shown(VikingList list, IVikingData viking)
    {
        // Throws if the list does not show that viking, since m_dict has no entry for it.
        return ((Dictionary<IVikingData, MagnetInfo>)Field(list, "m_dict"))[viking].GO.transform.position;
    }

    private static void DragTo(VikingList list, IVikingData viking, Vector2 to)
    {
        var drag = new DragGesture(Shown(list, viking));
        // OnDrag must accept a drag that starts on the viking; completing it at the target plus
        // one frame applies the drop.
        Assert.True((bool)Call(list, "OnDrag", drag));
        drag.Complete(to);
        Frames(1);
    }

    [Fact]
    public void SavedPartyReloadsAndClearProgressWipesIt()
    {
        WorldNode tavern = Resources.Load<WorldInstance>("Data/Worlds/Act1").Node(1);
        Party.Economy.GiveGold(700);
        Party.Economy.GiveFuel(5);
        Party.Ship.Acquire(ShipUpgradeFactory.BunkBed);
        Party.Progression.Acquire(tavern);
        Hire("Eager", ETrait.EAGER);
        Backpack.Instance.GiveItem(ItemFactory.Teleport);
        Backpack.Instance.Save();
        HatManager.Add(Hat.CreateNew(EHatType.BUFFALO, 1));
        ValhallaManager.ClearRank(1);
        PartyManager.RequestSave();
        // Eleven frames give the requested save time to be written.
        Frames(11);

        // Dropping the cached party and resetting the backpack forces both to load from the save.
        // Pool[2] is then the hired viking.
        Drop(typeof(PartyManager), "s_party");
        Backpack.ResetDefaultStub();
        Assert.Equal(700ul, Party.Economy.Gold);
        Assert.Equal(5ul, Party.Economy.Fuel);
        Assert.True(Party.Ship.Contains(ShipUpgradeFactory.BunkBed));
        Assert.True(Party.Progression.IsAcquired(tavern));
        Assert.Equal(ETrait.EAGER, Party.Pool[2].TraitType);
        Assert.Same(ItemFactory.Teleport, Backpack.Instance.GetItem(0));

        // Clearing progress goes through the menu's options dialog and then a confirmation dialog.
        // Hats and Valhalla ranks are cleared too, and the reloaded party is back to Thork and
        // Pluto with no gold.
        new GameObject("Menu", typeof(OptionsLinkHandler)).SendMessage("GoToOptions");
        DialogService.m_dialogs.Last().GetComponentInChildren<OptionsHandler>().ClearProgress();
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
        Frames(5);
        Assert.Equal(0, HatManager.Count);
        Assert.False(ValhallaManager.RankIsCleared(1));
        Drop(typeof(PartyManager), "s_party");
        Assert.Equal(0ul, Party.Economy.Gold);
        Assert.False(Party.Ship.Contains(ShipUpgradeFactory.BunkBed));
        Assert.False(Party.Progression.IsAcquired(tavern));
        Assert.Equal(new[] { "Thork", "Pluto" }, Party.Pool.Select(v => v.Name));
        Assert.True(Backpack.Instance.IsEmpty);
    }

    [Fact]
    public void UnreadableSaveFailsTheCheckUntilProgressIsCleared()
    {
        string path = Path.Combine(Application.persistentDataPath, "partyData.svd");
        Assert.True(PartyManager.CheckDataConsistency());
        // A cut-off JSON document makes the consistency check fail. ClearProgress makes it pass
        // again, and the party reloads with the two starting vikings.
        File.WriteAllText(path, "{ \"Economy\": [");
        Assert.False(PartyManager.CheckDataConsistency());

        PartyManager.ClearProgress();
        Assert.True(PartyManager.CheckDataConsistency());
        Drop(typeof(PartyManager), "s_party");
        Assert.Equal(2, Party.Pool.Count);
    }

    [Fact]
    public void EditingThePartyMovesPoolVikingsInAndOutOfOpenSlots()
    {
        IVikingData thork = Party.Pool[0];
        IVikingData pluto = Party.Pool[1];
        IVikingData[] hired = { Hire("Ask", ETrait.NONE), Hire("Embla", ETrait.NONE) };
        VikingList list = ShipScreen();
        // At the start Thork is in slot 2, and the list's unused vikings are Pluto plus the two
        // hires.
        Assert.Same(thork, Party.GetVikingData(2));
        Assert.Equal(new HashSet<IVikingData>(hired.Prepend(pluto)), new HashSet<IVikingData>((List<IVikingData>)Field(list, "m_notUsedVikings")));

        DragTo(list, pluto, Slot(3));
        Assert.Same(pluto, Party.GetVikingData(3));
        Assert.Equal(2, Party.PartySize);

        // Slot 0 is locked (slots 0, 1 and 4 carry a lock guide), so this drop leaves Pluto in
        // slot 3.
        DragTo(list, pluto, Slot(0));
        Assert.Same(pluto, Party.GetVikingData(3));
        Assert.Equal(2, Party.PartySize);
        List<GameObject> slots = (List<GameObject>)Field(list, "m_partySlots");
        Assert.Equal(new[] { true, true, false, false, true }, slots.Select(slot => slot.GetComponentInChildren<LockAnimatorGuide>() != null));

        // Dropping Pluto on Thork's slot takes Thork out of the party rather than swapping him
        // into slot 3.
        DragTo(list, pluto, Slot(2));
        Assert.Same(pluto, Party.GetVikingData(2));
        Assert.False(Party.IsInUse(thork));
        Assert.Equal(1, Party.PartySize);

        // y = 100 lies in the lower half, outside the ship rect, so the drop removes Pluto and
        // leaves the party empty.
        DragTo(list, pluto, new Vector2(960, 100));
        Assert.True(Party.IsEmpty);
    }

    [Fact]
    public void HatAttackBonusAddsToTheDamageOfTheVikingsHit()
    {
        LevelHost.PlutoInSlot(3);
        HatManager.Set(Hat.CreateNew(EHatType.BUFFALO, 2), Party.Pool[1]);
        BoardHost host = LevelHost.Play("drag 0 3 9 3", "drag 3 3 9 3");

        Assert.Equal("+ + + + + + T V +", LevelHost.Rows(host)[3]);
        // With the hat, the vulcan's loss is written as 1 + 2 - 1, against 3 - 1 without it in
        // MonstersStrikeAVikingBesideThemAndReactToItsHits.
        Assert.Equal(Constants.K_VULCAN_LIFE - (1 + 2 - 1), LevelHost.Life(host, 7, 3));
    }

    [Fact]
    public void XpRewardAppliesShipTraitAndHatBonusesAndLevelsUp()
    {
        IVikingData thork = Party.Pool[0];
        IVikingData pluto = Party.Pool[1];
        IVikingData eager = Hire("Eager", ETrait.EAGER);
        // Pool number 3 is the Eager viking, so it now sits in slot 3 beside Thork in slot 2.
        // Pluto is not in the party.
        Party.SetViking(3, 3);
        HatManager.Set(Hat.CreateNew(EHatType.COURAGE, 1), thork);
        Party.Ship.Acquire(ShipUpgradeFactory.OdinSoftwareUpgrade);
        var levels = new List<int>();
        eager.OnLevelChanged.Register((int level, int previous) => levels.Add(level));

        // Of 1000 XP, Thork ends at 3000 and Eager at 2400; Pluto, outside the party, gets none.
        // No level changes yet.
        new XpReward(1000).Give();
        Assert.Equal(3000, thork.XP);
        Assert.Equal(2400, eager.XP);
        Assert.Equal(0, pluto.XP);
        Assert.Empty(levels);

        // A second reward brings Eager to 4800, the level 2 threshold, and the event fires exactly
        // once with 2. Thork also reaches level 2.
        new XpReward(1000).Give();
        Assert.Equal(4800, eager.XP);
        Assert.Equal(2, eager.CalculateLevel());
        Assert.Equal(new[] { 2 }, levels);
        Assert.Equal(2, thork.CalculateLevel());
        Assert.Equal(1, pluto.CalculateLevel());
    }

    [Fact]
    public void LevelThresholdsAndTraitsSetTheLevel()
    {
        IVikingData thork = Party.Pool[0];
        // Level 2 starts at 4800, and 2400 is half the way there. The Veteran and Exalted traits
        // start a new viking with fixed XP.
        Assert.Equal(1, thork.LevelEval(4799));
        Assert.Equal(2, thork.LevelEval(4800));
        Assert.Equal(9, thork.LevelEval(550000));
        Assert.Equal(0.5f, thork.LevelProgressionEval(2400));

        Assert.Equal(30000, Hire("Veteran", ETrait.VETERAN).XP);
        Assert.Equal(156000, Hire("Exalted", ETrait.EXALTED).XP);

        IVikingData genious = Hire("Genious", ETrait.GENIOUS);
        // Only with true as the third argument does the Genious trait turn 1000 into 1400; with
        // false the full 1000 is added as is.
        genious.GainXP(1000, null, true);
        Assert.Equal(1400, genious.XP);
        genious.GainXP(1000, null, false);
        Assert.Equal(2400, genious.XP);
    }

    [Fact]
    public void MasterSharesTheXpItEarnsOnABoardWithThePartyWithoutBonus()
    {
        IVikingData thork = Party.Pool[0];
        IVikingData master = Hire("Master", ETrait.MASTER);
        // The Master viking, pool number 3, goes in slot 2, and Thork, pool number 1, in slot 3.
        Party.SetViking(2, 3);
        Party.SetViking(3, 1);
        Party.Ship.Acquire(ShipUpgradeFactory.OdinSoftwareUpgrade);

        XpAcumulator.NotifyChestDeath(300);
        XpAcumulator.NotifyTrapDeath(200);
        // The chest and trap events add up to 500, paid out when EventsOver is called. Both party
        // vikings end at 1000, and Pluto, outside the party, gets none.
        XpAcumulator.EventsOver();

        Assert.Equal(1000, master.XP);
        Assert.Equal(1000, thork.XP);
        Assert.Equal(0, Party.Pool[1].XP);
    }

    [Fact]
    public void SkillUpgradeSpendsACreditAndGoldAndRaisesTheStats()
    {
        IVikingData thork = Party.GetVikingData(2);
        // 17000 XP gives Thork two upgrade credits, one for each purchase below.
        new XpReward(17000).Give();
        Party.Economy.GiveGold(1000);
        int life = thork.CalculateMaxLife();
        int energy = thork.CalculateMaxEnergy();
        Assert.Equal(2, thork.CalculateUpgradeCredits());
        SkillUpgradeButton[] buttons = OpenUpgrade(ShipScreen(), thork).GetComponentsInChildren<SkillUpgradeButton>();

        // Buttons are found by their object names. Each purchase waits for its confirmation before
        // the next one starts.
        buttons.Single(button => button.name == "Tier1Attribute").BuyUpgrade();
        Confirm();
        buttons.Single(button => button.name == "Tier2Attribute").BuyUpgrade();
        Confirm();

        Assert.Equal(life + 1, thork.CalculateMaxLife());
        Assert.Equal(energy + 1, thork.CalculateMaxEnergy());
        // Together the two purchases cost 300 gold, add 1 to max life and 1 to max energy, and use
        // up both credits.
        Assert.Equal(1000ul - 300, Party.Economy.Gold);
        Assert.Equal(0, thork.CalculateUpgradeCredits());
    }

    [Fact]
    public void UpgradeIsRefusedWithEveryReasonThatHolds()
    {
        IVikingData thork = Party.GetVikingData(2);
        List<VikingUpgradeTier> tiers = thork.GetUpgradeTiers();
        VikingUpgrade tankOnly = Constants.K_TANK_UPGRADES[0].Option1;
        // CanApplyUpgrade combines every reason that applies as flags. A new Thork lacks only
        // points for tier 0. Tier 1 also lacks money and is blocked, and the tank-only option is
        // also wrong for him.
        Assert.Equal(EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS, thork.CanApplyUpgrade(tiers[0].Attribute));
        Assert.Equal(EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS | EUpgradeApplyResult.NOT_ENOUGHT_MONEY | EUpgradeApplyResult.UPGRADE_BLOCKED,
            thork.CanApplyUpgrade(tiers[1].Attribute));
        Assert.Equal(EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS | EUpgradeApplyResult.THIS_UPGRADE_CANT_BE_APPLIED_TO_THIS_VIKING,
            thork.CanApplyUpgrade(tankOnly));
        // A refused ApplyUpgrade returns false and leaves UpgradesBits at 0.
        Assert.False(thork.ApplyUpgrade(tiers[0].Attribute));
        Assert.Equal(0, thork.UpgradesBits);

        new XpReward(17000).Give();
        // Once he has points, taking Option1 makes it owned and makes Option2 of the same tier
        // expired. Tier 1 still lacks money, and its attribute is still blocked.
        Assert.True(thork.ApplyUpgrade(tiers[0].Option1));
        Assert.Equal(EUpgradeApplyResult.ALREADY_OWNED, thork.CanApplyUpgrade(tiers[0].Option1));
        Assert.Equal(EUpgradeApplyResult.UPGRADE_EXPIRED, thork.CanApplyUpgrade(tiers[0].Option2));
        Assert.Equal(EUpgradeApplyResult.NOT_ENOUGHT_MONEY, thork.CanApplyUpgrade(tiers[1].Option1));
        Assert.Equal(EUpgradeApplyResult.NOT_ENOUGHT_MONEY | EUpgradeApplyResult.UPGRADE_BLOCKED, thork.CanApplyUpgrade(tiers[1].Attribute));
    }
}
