/*
 * Tests world map progression and the quest system. Helpers find Act1 and its nodes by name, write
 * the date of the last daily quest, read and close the single popup, and build the audio loops the
 * map ship needs. The tests buy a node behind a cleared one and open its briefing, follow the
 * first main quest from unlock to reward, renew and complete a daily quest, and pin when the next
 * daily quest is due.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldAndQuestTests : GameTest
{
    /// <summary>
    /// The values that LastState reports for a path, compared by the map test.
    /// </summary>
    private const int PATH_BUYABLE = 2;
    private const int PATH_OWNED = 3;

    private static WorldInstance Act1
    {
        // Single throws unless exactly one world has this code name, and Node below applies the
        // same rule to node names.
        get { return WorldScreenData.AllWorlds.Single(w => w.CodeName == "Act1"); }
    }

    private static WorldNode Node(WorldInstance world, string name)
    {
        return world.NodeEnumerable.Single(n => n.name == name);
    }

    private static void SaveLastDailyDate(DateTime date)
    {
        // The date is saved under the path DailyQuestManager defines, so the renewal and DueDate
        // are computed from it.
        PersistencyAdapter.Current.Save(DailyQuestManager.LAST_DAILY_DATE_PATH, date);
    }

    /// <summary>The texts shown by the popup on screen.</summary>
    private static HashSet<string> PopupTexts()
    {
        return new HashSet<string>(DialogService.m_dialogs.Single().GetComponentsInChildren<tk2dTextMesh>().Select(t => t.text));
    }

    /// <summary>Presses the popup's OK and lets it fade out.</summary>
    private static void ClosePopup()
    {
        ((MessageDialog)DialogService.m_dialogs.Single()).Close();
        // Five frames let the dialog fade out, so the next popup or assertion sees the updated
        // dialog list.
        Frames(5);
    }

    private static AudioLoop Loop(string clip)
    {
        AudioLoop loop = new AudioLoop();
        Set(loop, "_clip", Resources.Load<AudioClip>(clip));
        return loop;
    }

    [Fact]
    public void NodeBehindAClearedOneIsBoughtWithGoldAndFuelAndItsBriefingChoosesTheLevel()
    {
        // The map needs a main camera to turn screen taps into world positions.
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        GameObject shipView = new GameObject("Ship", typeof(Animator));
        // The ship stays inactive while its sound loops are wired in.
        shipView.SetActive(false);
        new GameObject("Trail", typeof(ParticleSystem)).transform.SetParent(shipView.transform);
        WorldMapShip shipReference = shipView.AddComponent<WorldMapShip>();
        Set(shipReference, "_idleSFX", Loop("Idle"));
        Set(shipReference, "_travelingSFX", Loop("Traveling"));
        WorldShower map = new WorldShower();
        Set(map, "_shipReference", shipReference);
        Transform mapPlace = new GameObject("Map").transform;
        map.SetParent(mapPlace);
        map.Show(mapPlace, Act1);
        WorldInstance world = mapPlace.GetComponentInChildren<WorldInstance>();
        WorldMapShip ship = mapPlace.GetComponentInChildren<WorldMapShip>();
        WorldNode first = Node(world, "Level 1-1"), second = Node(world, "Level 1-2"), boss = Node(world, "Level 1-3");
        IWorldProgression progression = PartyManager.Party.Progression;
        // A node becomes buyable only once the node before it is cleared; the boss node waits
        // until the second node is both acquired and cleared.
        Assert.False(second.CanBuy);
        progression.Clear(first);
        Assert.True(second.CanBuy);
        Assert.False(boss.CanBuy);
        progression.Acquire(second);
        progression.Clear(second);
        Assert.True(boss.CanBuy);
        IEconomy economy = PartyManager.Party.Economy;
        ulong gold = economy.Gold, fuel = economy.Fuel;
        // Ten frames let the map update its path states.
        Frames(10);
        Assert.Equal(PATH_OWNED, progression.LastState(first, second));
        Assert.Equal(PATH_BUYABLE, progression.LastState(second, boss));

        // The map's camera, at the origin, shows orthographicSize world units above and below the screen's centre.
        Vector3 at = boss.transform.position * (Screen.height / (2 * Camera.main.orthographicSize));
        // With an orthographic size of 5 on a 1000-pixel-high screen, each world unit is 100
        // pixels, so a node at (2, 1) is tapped 200 pixels right of and 100 above the centre.
        Assert.True(map.OnTap(new TapGesture(new Vector2(Screen.width / 2 + at.x, Screen.height / 2 + at.y))));
        // The tap opens no dialog at once; the ship travels first, and after 150 frames it stands
        // on the boss node and the purchase confirmation is up.
        Frames(10);
        Assert.False(DialogService.HasDialog);
        Frames(150);
        Assert.Equal(boss, ship.CurrentNode);
        ((ConfirmationDialog)DialogService.m_dialogs.Single()).Confirm();
        // Buying costs 100 gold and 2 fuel, and the node becomes reachable.
        Assert.Equal(gold - 100, economy.Gold);
        Assert.Equal(fuel - 2, economy.Fuel);
        Assert.True(progression.CanReach(boss));

        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
        // The confirmation that follows is the briefing; confirming it chooses Act1Level1-3 and
        // loads Main.
        Frames(1);
        Assert.Equal("Act1Level1-3", LevelManager.RequestChosen().Level.Name);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstClearUnlocksTheMainQuestARunAdvancesItAndItsCompletionPopupRewardsAndStartsTheNextQuests()
    {
        // The main quest's saved count starts at 4, one short of the 5 monsters it asks for.
        PersistencyAdapter.Current.Save("Quests/Data/M01_SnailHunt.svd", new QuestPersistentData { Count = 4 });
        PartyManager.Party.Progression.Clear(Node(Act1, "Level 1-1"));
        // The world map screen lets the updater run while it is shown, as MenuStateMachine does.
        GameObject worldMap = new GameObject("WorldMap");
        QuestUpdater.Request(worldMap);
        Frames(2);
        // The first clear unlocks the main quest, and its popup shows the quest, its goal and its
        // reward.
        Assert.Superset(new HashSet<string> { "Main Quest", "Snail Hunt", "Defeat 5 monsters", "100" }, PopupTexts());
        ClosePopup();
        // The updater is released before the level is played and requested again afterwards, and
        // the popups come after the request.
        QuestUpdater.Unrequest(worldMap);

        BoardHost.ChooseLevel("Act1Level1-1");
        Program.Play(new StringReader("drag 0 2 5 2\ndrag 1 2 8 2\n"), TextWriter.Null);
        // The run brings the progress from the saved 4 to 5.
        Assert.Equal(5, QuestSystem.MainQuests.Current.Get.Progress);
        ulong gold = PartyManager.Party.Economy.Gold;

        QuestUpdater.Request(worldMap);
        Frames(2);
        // The completion popup pays the quest's 100 gold.
        Assert.Superset(new HashSet<string> { "Quest Complete!", "Snail Hunt", "100" }, PopupTexts());
        Assert.Equal(gold + 100, PartyManager.Party.Economy.Gold);
        ClosePopup();
        // Closing it shows the next main quest and starts the side quest, which counts the gold
        // given from then on.
        Assert.Superset(new HashSet<string> { "Main Quest", "Clear Act 1: The Snail Coast" }, PopupTexts());
        Assert.Equal("S01_GoldRush", QuestSystem.SideQuests.Current.Name);
        PartyManager.Party.Economy.GiveGold(30);
        Assert.Equal(30, QuestSystem.SideQuests.Current.Get.Progress);

        // After Revert, the first quest is still among the completed ones and the second is still
        // current.
        QuestSystem.Revert();
        Assert.Contains(QuestSystem.MainQuests.CompletedQuests, c => c.Quest.Name == "M01_SnailHunt");
        Assert.Equal("M02_ClearAct1", QuestSystem.MainQuests.Current.Name);
    }

    [Fact]
    public void DailyQuestIsShownAfterTheRenewalFromTheClearedActPoolAndItsCompletionPopupRewards()
    {
        // The last daily quest lies two days back, so a renewal is due, yet with no act cleared
        // nothing is shown and no daily quest is valid.
        SaveLastDailyDate(DateTime.Now.AddDays(-2));
        QuestUpdater.Request(new GameObject("WorldMap"));
        Frames(2);
        Assert.Empty(DialogService.m_dialogs);
        Assert.False(QuestSystem.DailyQuests.Current.Get.IsValid);

        // Clearing every level of Act1 opens its daily quest pool; the date is saved again, and
        // seed 4 fixes which quest is drawn.
        foreach (WorldNode node in Act1.NodeEnumerable.Where(n => n.IsLevel))
        {
            PartyManager.Party.Progression.Clear(node);
        }
        SaveLastDailyDate(DateTime.Now.AddDays(-2));
        UnityEngine.Random.InitState(4);
        Frames(2);
        ClosePopup(); // the main quest that the first clear of Level 1-1 unlocks
        Assert.Superset(new HashSet<string> { "Daily Quest", "Collect 1 fuel", "2" }, PopupTexts());
        Assert.True(QuestSystem.DailyQuests.DueDate > DateTime.Now);
        ClosePopup();

        int xp = PartyManager.Party.Pool.Sum(v => v.XP);
        ulong fuel = PartyManager.Party.Economy.Fuel;
        PartyManager.Party.Economy.GiveFuel(1);
        Frames(2);
        Assert.Superset(new HashSet<string> { "Quest Complete!", "2" }, PopupTexts());
        // The fuel rises by the 1 given and by the quest's reward of 2, and the completed daily
        // quest is no longer valid.
        Assert.Equal(fuel + 1 + 2, PartyManager.Party.Economy.Fuel);
        Assert.True(PartyManager.Party.Pool.Sum(v => v.XP) > xp);
        Assert.False(QuestSystem.DailyQuests.Current.Get.IsValid);
    }

    [Theory]
    [InlineData("2024-03-10 08:30", "2024-03-10 09:00")]
    [InlineData("2024-03-10 09:00", "2024-03-11 09:00")]
    public void NextDailyQuestIsDueAtTheFirstNineOClockAfterTheLastOne(string last, string due)
    {
        SaveLastDailyDate(DateTime.Parse(last));
        // A last quest before nine o'clock is followed by one due at nine the same day, while one
        // at exactly nine is followed by one due at nine the next day.
        Assert.Equal(DateTime.Parse(due), QuestSystem.DailyQuests.DueDate);
    }
}
