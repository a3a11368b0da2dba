using System.IO;
using System.Linq;
using Fungus;
using Galaxy.Api;
using GALLAVEL.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void GogSignInSendsAchievementsAndTheSubmittedScoreIsListedAmongTheEntries()
    {
        DataGathering.Achievements.NotifyCombo(5);
        APIs.Init(API.GOG);
        Frames(2);
        Assert.True(APIs.GOG);
        Assert.True(LeaderboardManager.Initialized);
        bool unlocked = false;
        uint time = 0;
        GalaxyInstance.Stats().GetAchievement("COMBO_5", ref unlocked, ref time);
        Assert.True(unlocked);

        LeaderboardManager.UpdateScore(10, 5, 3000);
        ValhallaDialog.OpenValhallaDialog(ValhallaBalance.Default);
        ((ValhallaDialog)DialogService.m_dialogs.Single()).Leaderboard();
        Frames(5);
        SpriteRenderer[] lines = DialogService.m_dialogs.Last().GetComponent<LeaderboardUI>().GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(6, lines.Length);
        Assert.Equal(4, System.Array.FindIndex(lines, l => l.enabled));
        tk2dTextMesh[] mine = lines[4].GetComponentsInChildren<tk2dTextMesh>();
        Assert.Equal("5", mine[0].text);
        Assert.Equal("10", mine[2].text);
        Assert.Equal("19,003", mine[3].text);
    }

    [Theory]
    [InlineData(3, 4, 1999, 2, 5001)]
    [InlineData(1, 12, 0, 0, 0)]
    public void LeaderboardScoreRewardsRanksAndXpAndNeverGoesBelowZero(int rank, int parts, int xp, int deaths, int score)
    {
        Assert.Equal(score, LeaderboardManager.CalculateScore(rank, parts, xp, deaths));
    }

    [Fact]
    public void OptionsCycleTheLanguageKeepItInPlayerPrefsAndRelocalizeTheTexts()
    {
        GameObject label = new GameObject("Label", typeof(tk2dTextMesh));
        label.AddComponent<TextMeshLocalizerTextSetter>().TextCode = "MAIN_QUEST";
        Frames(1);
        Assert.Equal("Main Quest", label.GetComponent<tk2dTextMesh>().text);

        GameObject options = new GameObject("Options", typeof(OptionsHandler));
        options.SendMessage("ChangeLanguage");
        Assert.Equal("pt", PlayerPrefs.GetString("CULTURE"));
        Assert.Equal("Missão Principal", label.GetComponent<tk2dTextMesh>().text);

        Drop(typeof(RosettaStone), "_currentCulture");
        Assert.Equal("Missão Principal", "MAIN_QUEST".Interpret());
        options.SendMessage("ChangeLanguage");
        Assert.Equal("en", RosettaStone.CurrentCulture);
        Assert.Equal("Main Quest", label.GetComponent<tk2dTextMesh>().text);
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
        Assert.Equal(text, RosettaStone.Interpret(code));
    }

    [Fact]
    public void ConfirmationAnswersOnlyOnceTheDialogHasFadedOut()
    {
        bool? answer = null;
        DialogService.Confirmation("ClearProgressConfirmation").OnCompletion = a => answer = a;
        ConfirmationDialog dialog = (ConfirmationDialog)DialogService.m_dialogs.Last();

        dialog.Confirm();
        Frames(2);
        Assert.Null(answer);
        Assert.True(DialogService.HasDialog);

        Frames(2);
        Assert.True(answer);
        Assert.False(DialogService.HasDialog);
        Assert.True(dialog == null);
    }

    [Fact]
    public void TipIsLearnedOnceAndKeptWithTheParty()
    {
        GenericTip tip = new GenericTip("CLICK_TO_SHIP_SCREEN");
        Assert.False(tip.IsLearned);
        tip.NotifyLearn();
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
        block.commandList.AddRange(new Command[] { music, say, wait, stage.AddComponent<K10StopMusic>() });
        stage.AddComponent<FungusCutscene>().Present("Menu");
        Assert.Equal("FungusStage", SceneManager.GetActiveScene().name);

        StringWriter written = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(written);
        block.Execute();
        System.Console.SetOut(console);
        Frames(3);
        Assert.Equal("Vanessa", IntroloopPlayer.Instance.CurrentAudio.name);
        Assert.Contains("You will pay for my snails, vikings!", written.ToString());
        Assert.True(block.IsExecuting());

        actor.Play("Bow");
        Frames(12);
        Assert.False(block.IsExecuting());
        Assert.Null(IntroloopPlayer.Instance.CurrentAudio);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicFollowsTheWorldTheLevelThemeAndTheScoreboard()
    {
        Object.Instantiate(WorldScreenData.AllWorlds.Single(w => w.CodeName == "Act1").gameObject);
        Frames(1);
        Assert.Equal("Map1", IntroloopPlayer.Instance.CurrentAudio.name);

        BoardHost.ChooseLevel("Act1Level1-1");
        GameScenarioManager.StartMusic(LevelManager.RequestChosen().Level.MusicTheme);
        Assert.Equal("Vikings", IntroloopPlayer.Instance.CurrentAudio.name);

        IntroLoopPlayManager.Play(MusicCollection.GetMusic(ScoreboardController.s_nextTheme));
        Assert.Equal("VictoryShort", IntroloopPlayer.Instance.CurrentAudio.name);
        GameScenarioManager.StopMusic();
        Assert.Null(IntroloopPlayer.Instance.CurrentAudio);
    }

    [Fact]
    public void MainMenuQuitsOnlyWhenConfirmedAndWarnsOfABrokenSaveOnStart()
    {
        MainMenuController menu = new GameObject("Menu").AddComponent<MainMenuController>();
        menu.Quit();
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Cancel();
        Frames(4);
        Assert.False(StandIn.QuitRequested);
        menu.Quit();
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
        Frames(4);
        Assert.True(StandIn.QuitRequested);

        Assert.True(PartyManager.CheckDataConsistency());
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "partyData.svd"), "{ broken");
        Assert.False(PartyManager.CheckDataConsistency());
        menu.StartGame();
        Assert.IsType<MessageDialog>(DialogService.m_dialogs.Single());
    }

    [Fact]
    public void ScoreboardXpBarGrowsFromTheXpAtLevelStartToTheXpWon()
    {
        BoardHost.ChooseLevel("Act1Level1-1");
        Program.Play(new StringReader("drag 0 2 5 2\ndrag 1 2 8 2\n"), TextWriter.Null);
        IVikingData viking = PartyManager.Party.Pool.First(v => v.XP > 0);

        AnimatedScoreboardXpBar bar = new GameObject("XpBar").AddComponent<AnimatedScoreboardXpBar>();
        bar.SetData(viking, null, null);
        Assert.True(bar.GrowSpeed > 0);
        Frames(30);
        Assert.Equal(0, bar.GrowSpeed);

        LoadingScreenManager.LoadScene("Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
