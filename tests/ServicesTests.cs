/*
 * Drives the game's service layers through their public entry points: online sign-in with
 * achievements and leaderboards, localization and its text-code syntax, confirmation and message
 * dialogs, tips, Fungus cutscenes, music with mixer snapshots, the main menu state machine and the
 * end-of-level scoreboard. Each test builds the objects a scene would hold and wires their private
 * fields with Set. It then advances the game with Frames so that fades, scene loads and coroutines
 * can finish. Results are read from the dialog list, text meshes, the active scene or saved data,
 * and Drop is used before a read that must come back from storage.
 */
using System.IO;
using System.Linq;
using Fungus;
using Galaxy.Api;
using GALLAVEL.Localization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void GogSignInSendsAchievementsAndTheSubmittedScoreIsListedAmongTheEntries()
    {
        // The level is won before any online service starts, so the achievement found later must
        // have been sent when the services signed in.
        Assert.True(BoardHost.ChooseLevel("Act1Level1-1"));
        Assert.True(Program.Play(new StringReader(LevelFlowTests.WinInput), TextWriter.Null).Completed);
        // Both platforms are started together, and the two frames let sign-in and leaderboard
        // setup finish before the flags are read.
        APIs.Init(API.STEAM | API.GOG);
        Frames(2);
        Assert.True(APIs.Steam);
        Assert.True(APIs.GOG);
        Assert.True(LeaderboardManager.Initialized);
        bool unlocked = false;
        uint time = 0;
        // The Galaxy stats call fills its ref arguments, so unlocked only turns true if the
        // achievement reached the service.
        GalaxyInstance.Stats().GetAchievement(DataGathering.Achievements.FIRST_VICTORY, ref unlocked, ref time);
        Assert.True(unlocked);

        // The leaderboard view opens as a second dialog on top of the Valhalla dialog, which is
        // why the next lookup takes Last() rather than Single().
        LeaderboardManager.UpdateScore(10, 5, 3000);
        ValhallaDialog.OpenValhallaDialog(ValhallaBalance.Default);
        ((ValhallaDialog)DialogService.m_dialogs.Single()).Leaderboard();
        // Five frames let the requested entries arrive and the lines be built.
        Frames(5);
        SpriteRenderer[] lines = DialogService.m_dialogs.Last().GetComponent<LeaderboardUI>().GetComponentsInChildren<SpriteRenderer>();
        // Of the six lines, the first with an enabled renderer is at index 4, which marks the
        // submitted entry.
        Assert.Equal(6, lines.Length);
        Assert.Equal(4, System.Array.FindIndex(lines, l => l.enabled));
        // In that line, mesh 0 shows the 5 and mesh 2 the 10 passed to UpdateScore, and mesh 3
        // shows the score with a thousands separator; mesh 1 is not checked.
        tk2dTextMesh[] mine = lines[4].GetComponentsInChildren<tk2dTextMesh>();
        Assert.Equal("5", mine[0].text);
        Assert.Equal("10", mine[2].text);
        Assert.Equal("19,003", mine[3].text);
        // The listener's entries run from position 1 to 6 with no gap, matching the six lines on
        // screen.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, GogLeaderboardListener.Instance.Entries.Select(e => e.Position));
    }

    [Theory]
    [InlineData(3, 4, 1999, 2, 5001)]
    [InlineData(1, 12, 0, 0, 0)]
    public void LeaderboardScoreRewardsRanksAndXpAndNeverGoesBelowZero(int rank, int parts, int xp, int deaths, int score)
    {
        // The rows pin exact results: rank 3 with 4 parts, 1999 XP and 2 deaths scores 5001, while
        // rank 1 with 12 parts and no XP or deaths scores 0.
        Assert.Equal(score, LeaderboardManager.CalculateScore(rank, parts, xp, deaths));
    }

    [Fact]
    public void OptionsCycleTheLanguageKeepItInPlayerPrefsRelocalizeTheTextsAndPlayTheCredits()
    {
        SceneManager.LoadScene("Menu");
        // The label is built by hand with a localizer setter; one frame lets the setter fill in
        // the English text.
        GameObject label = new GameObject("Label", typeof(tk2dTextMesh));
        label.AddComponent<TextMeshLocalizerTextSetter>().TextCode = "MAIN_QUEST";
        Frames(1);
        Assert.Equal("Main Quest", label.GetComponent<tk2dTextMesh>().text);

        // SendMessage reaches the handler by method name, as a menu button would, and the options
        // dialog it opens becomes the last entry of the dialog list.
        new GameObject("Menu", typeof(OptionsLinkHandler)).SendMessage("GoToOptions");
        GameObject language = DialogService.m_dialogs.Last().GetComponentsInChildren<UIButtonMessage>()
            .Single(b => b.functionName == "ChangeLanguage").gameObject;
        // One click switches to Portuguese, stores the culture code in PlayerPrefs and refreshes
        // the label already on screen without rebuilding it.
        language.SendMessage("OnClick");
        Assert.Equal("pt", PlayerPrefs.GetString("CULTURE"));
        Assert.Equal("Missão Principal", label.GetComponent<tk2dTextMesh>().text);

        // With the cached culture dropped, Interpret still returns Portuguese, so the choice is
        // read back from PlayerPrefs rather than held only in memory.
        Drop(typeof(RosettaStone), "_currentCulture");
        Assert.Equal("Missão Principal", "MAIN_QUEST".Interpret());
        // The next click goes from Portuguese to English and relocalizes the same label again.
        language.SendMessage("OnClick");
        Assert.Equal("en", RosettaStone.CurrentCulture);
        Assert.Equal("Main Quest", label.GetComponent<tk2dTextMesh>().text);

        // The credits button leaves the menu for the FungusStage scene.
        DialogService.m_dialogs.Last().GetComponentsInChildren<UIButtonMessage>()
            .Single(b => b.functionName == "OpenCredits").gameObject.SendMessage("OnClick");
        Assert.Equal("FungusStage", SceneManager.GetActiveScene().name);
        // The cutscene writes its text to the console, so Console.Out is swapped for a
        // StringWriter during the two frames and restored before the assertion.
        StringWriter written = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(written);
        new GameObject("FungusStage", typeof(FungusCutsceneInstantiator));
        Frames(2);
        System.Console.SetOut(console);
        Assert.Equal("Made by the game's team. Thanks for playing!" + System.Environment.NewLine, written.ToString());
        // Ten more frames let the credits end and the Menu scene load again.
        Frames(10);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("KillMonstersQuestLogic_DESCRIPTION&<5>&KillMonstersQuestLogic_ANY_MONSTER", "Defeat 5 monsters")]
    [InlineData("KILL_BOSS_SUMMARY&<3>&<8>", "Wound the Beast: 3/8")]
    [InlineData("CompleteWorldQuestLogic_DESCRIPTION&Act1", "Clear Act 1: The Snail Coast")]
    [InlineData("MAIN_QUEST<: >(M01_SnailHunt)", "Main Quest: Snail Hunt")]
    [InlineData("(DEFEAT_ENEMIES_SUMMARY&<2>)<, >(MOVIMENTS_CONDITION_PROGRESS&<40>)", "Defeat 2 enemies, 40 moves left")]
    [InlineData("<\">Act1Level1-1<\">", "\"First Steps\"")]
    [InlineData("NO_SUCH_TEXT", "TNF:(NO_SUCH_TEXT)")]
    public void TextCodesAreInterpretedWithParametersLiteralsAndNesting(string code, string text)
    {
        // The rows show the syntax: "&" joins a code to its parameters, "<...>" is a literal,
        // "(...)" nests another interpreted code, a level code turns into its title, and an
        // unknown code comes back wrapped as TNF:(...).
        Assert.Equal(text, RosettaStone.Interpret(code));
    }

    [Fact]
    public void ConfirmationAnswersOnlyOnceTheDialogHasFadedOut()
    {
        // The nullable flag keeps "not answered yet" (null) apart from an answer of false.
        bool? answer = null;
        DialogService.Confirmation("ClearProgressConfirmation").OnCompletion = a => answer = a;
        ConfirmationDialog dialog = (ConfirmationDialog)DialogService.m_dialogs.Last();

        // Two frames after Confirm the dialog is still fading out, so no answer has been delivered
        // and it is still registered.
        dialog.Confirm();
        Frames(2);
        Assert.Null(answer);
        Assert.True(DialogService.HasDialog);

        // After two more frames the answer arrives as true and the list is empty, and the
        // destroyed dialog compares equal to null through Unity's overloaded ==.
        Frames(2);
        Assert.True(answer);
        Assert.False(DialogService.HasDialog);
        Assert.True(dialog == null);
    }

    [Fact]
    public void TipIsLearnedOnceAndKeptWithTheParty()
    {
        // A bare transform stands for the ship button, and TryShow places the tip's text mesh
        // under it.
        Transform button = new GameObject("ShipButton").transform;
        GenericTip tip = new GenericTip("CLICK_TO_SHIP_SCREEN");
        tip.TryShow(button);
        Assert.Equal("Tap to go to the ship", button.GetComponentInChildren<tk2dTextMesh>().text);
        // Once the tip is learned and a frame has passed, TryShow neither shows it nor adds a
        // controller.
        tip.NotifyLearn();
        Frames(1);
        tip.TryShow(button);
        Assert.False(tip.IsShowing);
        Assert.Null(button.GetComponentInChildren<GenericTipController>());
        // The party is saved before it is dropped, so the fresh GenericTip can only see the
        // learned flag through the party loaded from disk.
        PartyManager.ForceSaveToDisk();

        Drop(typeof(PartyManager), "s_party");
        Assert.True(new GenericTip("CLICK_TO_SHIP_SCREEN").IsLearned);
    }

    [Fact]
    public void FungusBlockOfK10CommandsRunsToItsEndAndTheCutsceneMovesOn()
    {
        GameObject stage = new GameObject("Cutscene");
        // Stands for the cutscene prefab, which outlives the load of the FungusStage scene.
        Object.DontDestroyOnLoad(stage);
        // The actor is parented to the stage so that it also survives the scene load.
        Animator actor = new GameObject("Actor").AddComponent<Animator>();
        actor.transform.SetParent(stage.transform);
        Block block = stage.AddComponent<Flowchart>().CreateBlock(Vector2.zero);
        K10PlayMusic music = stage.AddComponent<K10PlayMusic>();
        music.music = MusicCollection.GetMusic(EMusicTheme.Vanessa);
        K10Say say = stage.AddComponent<K10Say>();
        say._textCode = "BEAST_TAUNT";
        K10WaitAnimation wait = stage.AddComponent<K10WaitAnimation>();
        wait._animator = actor;
        wait._name = "Bow";
        // The block runs the commands in list order: start the music, say a line, wait for the
        // actor's Bow animation, then stop the music.
        block.commandList.AddRange(new Command[] { music, say, wait, stage.AddComponent<K10StopMusic>() });
        // Present switches to FungusStage at once, and the end of the test shows that Menu is the
        // scene the cutscene returns to.
        stage.AddComponent<FungusCutscene>().Present("Menu");
        Assert.Equal("FungusStage", SceneManager.GetActiveScene().name);

        // The line is written during Execute itself, so the console only needs redirecting around
        // that call.
        StringWriter written = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(written);
        block.Execute();
        System.Console.SetOut(console);
        // After three frames the music plays and the block is still running, held by the wait
        // command until Bow plays.
        Frames(3);
        Assert.Equal("Vanessa", IntroloopPlayer.Instance.CurrentAudio.name);
        Assert.Contains("You will pay for my snails, vikings!", written.ToString());
        Assert.True(block.IsExecuting());

        // Playing Bow releases the wait; within twelve frames the stop command clears the music
        // and the cutscene returns to Menu.
        actor.Play("Bow");
        Frames(12);
        Assert.False(block.IsExecuting());
        Assert.Null(IntroloopPlayer.Instance.CurrentAudio);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicFollowsTheWorldTheLevelThemeAndTheScoreboard()
    {
        // Instantiating Act1's world map starts its map music within one frame.
        GameObject world = Object.Instantiate(WorldScreenData.AllWorlds.Single(w => w.CodeName == "Act1").gameObject);
        Frames(1);
        Assert.Equal("Map1", IntroloopPlayer.Instance.CurrentAudio.name);
        // The mixer is taken from a loaded snapshot asset, so its current snapshot can be compared
        // by name after each Request.
        AudioMixer mixer = Resources.Load<AudioMixerSnapshot>("Audio/Snapshots/WorldMap").audioMixer;
        SnapshotController.Request(SnapshotController.ESnapshot.WorldMap, world);
        Assert.Equal("WorldMap", mixer.currentSnapshot.name);

        // The level music is chosen by the chosen level's own theme.
        BoardHost.ChooseLevel("Act1Level1-1");
        GameScenarioManager.StartMusic(LevelManager.RequestChosen().Level.MusicTheme);
        Assert.Equal("Vikings", IntroloopPlayer.Instance.CurrentAudio.name);
        // As CBoard starts a part of a level on the ship background.
        SnapshotController.Request(SnapshotController.ESnapshot.Ship);
        Assert.Equal("GameShip", mixer.currentSnapshot.name);

        // The scoreboard plays the theme held in its static s_nextTheme, and the Menu snapshot
        // request switches to the snapshot shared by the menu and the scoreboard.
        IntroLoopPlayManager.Play(MusicCollection.GetMusic(ScoreboardController.s_nextTheme));
        Assert.Equal("VictoryShort", IntroloopPlayer.Instance.CurrentAudio.name);
        SnapshotController.Request(SnapshotController.ESnapshot.Menu);
        Assert.Equal("MenuAndScoreboard", mixer.currentSnapshot.name);
        // StopMusic leaves no current audio.
        GameScenarioManager.StopMusic();
        Assert.Null(IntroloopPlayer.Instance.CurrentAudio);
    }

    [Fact]
    public void MainMenuQuitsOnlyWhenConfirmedAndWarnsOfABrokenSaveOnStart()
    {
        // The scene object stays inactive while its private fields are set, so the state machine's
        // Awake and OnEnable run only once _menu and _worldMap are in place.
        GameObject scene = new GameObject("Menu");
        scene.SetActive(false);
        MenuStateMachine states = scene.AddComponent<MenuStateMachine>();
        Set(states, "_menu", new GameObject("MainMenu", typeof(MainMenuController)));
        Set(states, "_worldMap", new GameObject("WorldMap"));
        scene.SetActive(true);
        // The "(Clone)" suffix shows that the main menu was instantiated from the object given in
        // _menu.
        MainMenuController menu = GameObject.Find("MainMenu(Clone)").GetComponent<MainMenuController>();

        // Cancelling the quit confirmation and waiting out its fade leaves no quit request; the
        // same steps with Confirm set it.
        menu.Quit();
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Cancel();
        Frames(4);
        Assert.False(StandIn.QuitRequested);
        menu.Quit();
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
        Frames(4);
        Assert.True(StandIn.QuitRequested);

        Assert.True(PartyManager.CheckDataConsistency());
        // Writing unparsable text over the saved party file makes the consistency check fail.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "partyData.svd"), "{ broken");
        Assert.False(PartyManager.CheckDataConsistency());
        // With the save broken, StartGame shows a single message dialog; once it is closed and has
        // faded, the main menu is gone and the world map is shown.
        menu.StartGame();
        ((MessageDialog)DialogService.m_dialogs.Single()).Close();
        Frames(4);
        Assert.Null(GameObject.Find("MainMenu(Clone)"));
        Assert.NotNull(GameObject.Find("WorldMap(Clone)"));

        // Going to the main menu and back to the world map screen ends with the same objects as
        // before.
        states.GoToMainMenu();
        Frames(1);
        states.SetScreen(MenuStateMachine.EMenuScreen.WorldMap);
        Frames(1);
        Assert.Null(GameObject.Find("MainMenu(Clone)"));
        Assert.NotNull(GameObject.Find("WorldMap(Clone)"));
    }

    [Fact]
    public void ScoreboardXpBarGrowsFromTheXpAtLevelStartToTheXpWon()
    {
        // The viking in slot 2 gains 4000 XP before the level, so the bar starts from a non-zero
        // amount.
        IVikingData thork = PartyManager.Party.GetVikingData(2);
        thork.GainXP(4000, null, false);
        BoardHost.ChooseLevel("Act1Level1-1");
        Program.Play(new StringReader(LevelFlowTests.WinInput), TextWriter.Null);

        // The Scoreboard scene: Thork's panel in his slot, and the XP bar and label it spawns.
        AnimatedScoreboardXpBar bar = new GameObject("XpBar").AddComponent<AnimatedScoreboardXpBar>();
        // Set wires the clipped sprite as the bar and the text mesh as the level label.
        Set(bar, "_bar", bar.gameObject.AddComponent<tk2dClippedSprite>());
        Set(bar, "_level", bar.gameObject.AddComponent<tk2dTextMesh>());
        // The panel is placed at index 2 of m_vikingInfos to match the viking's slot, and the
        // other slots stay null.
        VikingScoreboardShower panel = new GameObject("VikingInfo2").AddComponent<VikingScoreboardShower>();
        Set(panel, "m_barPosition", panel.transform);
        Set(panel, "m_barGO", bar.gameObject);
        Set(panel, "m_xpDeltaPosition", panel.transform);
        Set(panel, "m_xpDeltaGO", new GameObject("XpDelta", typeof(AnimatedXpDeltaBar)));
        XpGrowSFX sound = new XpGrowSFX();
        Set(sound, "_sfx", new RandomClipFX());
        GameObject scoreboard = new GameObject("Scoreboard");
        // The scoreboard stays inactive until all its fields are wired, as with the menu above.
        scoreboard.SetActive(false);
        ScoreboardController controller = scoreboard.AddComponent<ScoreboardController>();
        Set(controller, "_xpGrowSfx", sound);
        Set(controller, "m_vikingInfos", new[] { null, null, panel.gameObject, null, null });
        scoreboard.SetActive(true);

        // On start, the scoreboard shows the rewards dialog; only the first of its three slots is
        // active, holding the potion, and no XP bar exists yet.
        MessageDialog rewards = (MessageDialog)DialogService.m_dialogs.Single();
        Frames(4);
        RewardResultInfo[] slots = rewards.GetComponentsInChildren<RewardResultInfo>(true);
        Assert.Equal(new[] { true, false, false }, slots.Select(r => r.gameObject.activeSelf));
        Assert.Equal("Minor Health Potion", slots[0].GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Null(panel.GetComponentInChildren<AnimatedScoreboardXpBar>());

        // Closing the rewards spawns the bar under the panel, starting at the XP held at level
        // start: 4000 of 4800 is a width of about 0.833, with level 1 shown and no jump.
        rewards.Close();
        Frames(2);
        tk2dClippedSprite shownBar = panel.GetComponentInChildren<tk2dClippedSprite>();
        tk2dTextMesh shownLevel = panel.GetComponentInChildren<tk2dTextMesh>();
        Animator dancer = panel.GetComponentInChildren<Animator>();
        Assert.Equal(4000f / 4800f, shownBar.ClipRect.width, 3);
        Assert.Equal("1", shownLevel.text);
        Assert.False(dancer.GetBool("Jump"));

        // Ten frames later the XP has passed 4800, so the label reads 2 and the width is measured
        // from 4800 towards 17000; a total of 10100 XP, for example, would give 5300 / 12200,
        // about 0.434.
        Frames(10);
        Assert.Equal((thork.XP - 4800) / (17000f - 4800f), shownBar.ClipRect.width, 3);
        Assert.Equal("2", shownLevel.text);
        Assert.True(dancer.GetBool("Jump"));

        // Continue leaves the scoreboard, and twenty frames let the Menu scene load.
        scoreboard.SendMessage("Continue");
        Frames(20);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
