/*
 * Runs the in-game board scene: Awake starts a CRun, listens to its events, and turns them into
 * view work, level transitions and end-of-game flows. A TickStack coroutine advances the run's
 * command stack one step per pass. Each pass waits on dialogs and on the CViewStack pre-tick and
 * post-tick phases, and it keeps the combo count. The static m_block flag and IsInGame gate
 * input-driven updates and the run timer. They are set on every stage end, failure, completion or
 * resurrection, and cleared only at the end of UnblockGameplay or after the resurrection message
 * closes. Piece views live in m_piecesViews, keyed by logic piece; a visitor creates them on
 * demand, and they are destroyed when pieces break or a level is rebuilt.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class CBoard : MonoBehaviour, IDelayedExecuteEngine
{
    [SerializeField]
    private PieceManager m_pieceManager;

    [SerializeField]
    private DropManager m_dropManager;

    [SerializeField]
    private StackFX m_monsterExplosion;

    [SerializeField]
    private StackRandomClipFX m_monsterExplosionSound;

    [SerializeField]
    private GameObject m_allClear;

    [SerializeField]
    private RandomClipFX _startLevelSFX;

    /// <summary>
    /// View currently tinted blue by HighlightPiece; null when nothing is selected.
    /// </summary>
    private PieceView m_selectedPieceView;

    private InGameGestureManager m_inGameGestureManager;

    /// <summary>
    /// Shared by reference with m_createVisitor, so views the visitor adds show up here without
    /// copying.
    /// </summary>
    private Dictionary<IPiece, PieceView> m_piecesViews = new Dictionary<IPiece, PieceView>();

    private NamedSingletonComponent<NotificationBox> m_notificationBox =
        new NamedSingletonComponent<NotificationBox>("InGameNotificationBox");

    private CRun m_currentRun;

    /// <summary>
    /// Caster seen on the last UpdateCaster call; the notification box is refreshed only when the
    /// run's caster differs from it.
    /// </summary>
    private ICaster m_oldCaster;

    private CViewStack m_viewStack;

    private CCreatePieceViewsVisitor m_createVisitor;

    /// <summary>
    /// Static, so the blocked state is shared by every CBoard and read through IsBlocked. It starts
    /// true, so gameplay stays frozen until UnblockGameplay finishes.
    /// </summary>
    private static bool m_block = true;

    /// <summary>
    /// Set by EndGame and EndGameWin, so a second failure or completion event during an ending does
    /// not start a second ending flow; a retry resets it.
    /// </summary>
    private bool _finishing = false;

    public ICaster Caster
    {
        get
        {
            return m_oldCaster;
        }
    }

    public int ComboCount
    {
        get;
        private set;
    }

    public bool IsInGame { get; set; }

    public static bool IsBlocked()
    {
        return m_block;
    }

    /// <summary>
    /// True until the first level start has shown its goals dialog and started the music; later
    /// stage starts skip that block.
    /// </summary>
    private bool _first = true;

    private CEventSlot _onStart = new CEventSlot();
    public IEventRegister OnSceneStart
    {
        get
        {
            return _onStart;
        }
    }

    /// <summary>
    /// Order matters: the visitor needs m_piecesViews, and listeners are registered before
    /// m_currentRun.Start, so anything the run raises while starting already reaches this board.
    /// The gesture manager and SaveInitialData then read the started run and party.
    /// </summary>
    private void Awake()
    {
        TimeCounter.Sync();
        // The scoreboard list is static and outlives the scene, so it is emptied here before
        // GetSpawnDelays refills it.
        s_scoreboardVikings.Clear();

        NotificationSystemCanvas.Request();
        QuestUpdater.Request();
        m_block = true;
        m_dropManager.SetBoard(this);
        HelpSystem.Init();
        m_createVisitor = new CCreatePieceViewsVisitor(this, m_piecesViews);
        Backpack.Instance.OnItemExchangedForGold.Register(OnItemExchangedForGold);
        m_currentRun = new CRun();
        RegisterListeners(m_currentRun);
        m_currentRun.Start();
        m_inGameGestureManager = new InGameGestureManager(m_currentRun);
        SaveInitialData();
    }
    
    private void RegisterListeners(IRun run)
    {
        run.OnPartyDestruction.Register(OnPartyDestruction);
        run.OnPartyRessurection.Register(OnPartyRessurected);
        run.Events.OnPartEnd.Register(OnPartEnd);
        run.Events.OnLevelCompleted.Register(OnLevelCompleted);
        run.Events.OnLevelFail.Register(OnLevelFail);
        run.Events.BeforeVikingFinish.Register(BeforeVikingFinish);
        run.AllPiecesCleared.Register(AllClear);
        run.MonsterExplosion.Register(OnMonsterExplosion);
        run.OnDescriptionRequest.Register(OnDescriptionRequest);
    }

    private void OnDescriptionRequest(IPiece piece)
    {
        PieceDescriptionDialogInfo.OpenDescription(piece, true);
    }

    /// <summary>
    /// Finishes the run whenever the board object is destroyed, for example when another scene is
    /// loaded.
    /// </summary>
    private void OnDestroy()
    {
        m_currentRun.Finish();
    }

    /// <summary>
    /// Runs after Awake, so the run already exists. The fade overlay starts at value 1 and is set
    /// to 0 to reveal the board, TickStack starts looping, and the first level is built.
    /// </summary>
    private void Start()
    {
        DataGathering.Init();
        ValhallaManager.ResetData();
        m_fade = Utils.InstantiateFromResources<GameObject>("GUI/Fade",transform.position,Quaternion.identity).GetComponent<SpriteColorAlphaControl>();
        m_fade.StartValue(1);
        m_fade.Set(0);
        StartCoroutine(TickStack());
        StartNextLevel(0);
    }

    /// <summary>
    /// Blocks input and stops the timer before the transition coroutine collects drops and builds
    /// the next part.
    /// </summary>
    private void OnPartEnd(ILevelPart part, int stage)
    {
        Debug.Log("OnStageEnd " + stage);
        m_block = true;
        IsInGame = false;
        ValhallaManager.NotifyPartPass(stage);
        StartCoroutine(EndStageAndBeginNextAfter());
    }

    /// <summary>
    /// StartNextLevel uses this to choose the Temple snapshot over Moon, since both scenarios map
    /// to act 3.
    /// </summary>
    private bool IsTemple
    {
        get
        {
            return CurrentMatch.Level.Scenario.name == "TempleBackground";
        }
    }

    /// <summary>
    /// Maps the level's scenario name to an act: DefaultBackground gives 2, MoonBackground and
    /// TempleBackground give 3, LavaBackground gives 4, and any other name falls back to 1.
    /// </summary>
    public int CurrentAct
    {
        get
        {
            switch (CurrentMatch.Level.Scenario.name)
            {
                case "DefaultBackground":
                    return 2;
                case "MoonBackground":
                case "TempleBackground":
                    return 3;
                case "LavaBackground":
                    return 4;      
            }
            
            return 1;
        }
    }


    /// <summary>
    /// Lets the views settle before switching: two frames after TriggerEnd, then until the pre-tick
    /// is done, two more frames, then until the post-tick is done. Only then does the fade cover
    /// the board, and the next level is built 0.75 s later.
    /// </summary>
    private IEnumerator EndStageAndBeginNextAfter()
    {

        Debug.Log("EndStageAndBeginNextAfter ");
        m_dropManager.CollectAllDrops();
        m_broadcaster.TriggerEnd();

        yield return null;
        yield return null;
        while (!ViewStack.IsPreTickDone)
        {
            yield return null;
        }
        yield return null;
        yield return null;
        while (!ViewStack.IsPosTickDone)
        {
            yield return null;
        }
        // WaitForSeconds(0) still defers the fade to a later frame.
        yield return new WaitForSeconds(0f);

        m_fade.Set(1);

        yield return new WaitForSeconds(0.75f);
        PartyManager.RequestSave();
        TimeCounter.Sync();
        StartNextLevel(0f);
    }

    /// <summary>
    /// Uses the same settle sequence as a stage end, then stops the music, shows the YouWin prefab
    /// and saves. After the prefab's Delay it either plays the ending cutscene toward the
    /// Scoreboard scene, or loads Scoreboard directly when there is no cutscene or Cutscenes.SKIP
    /// is set.
    /// </summary>
    private IEnumerator EndGameWin(FungusCutscene ending)
    {
        if (!_finishing)
        {
            _finishing = true;
            Debug.Log("EndGameWin ");
            m_dropManager.CollectAllDrops();
            m_broadcaster.TriggerEnd();

            yield return null;
            yield return null;
            while (!ViewStack.IsPreTickDone)
            {
                yield return null;
            }
            yield return null;
            yield return null;
            while (!ViewStack.IsPosTickDone)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0f);
            GameScenarioManager.StopMusic();
            SnapshotController.Request(SnapshotController.ESnapshot.Menu);

            GameObject go =  Utils.InstantiateFromResources<GameObject>("GUI/YouWin", this.transform.position, Quaternion.identity);
            // When a cutscene follows, the YouWin object drops its music data.
            if(ending != null)
                go.GetComponent<YouWin>().RemoveMusicData();

            m_fade.Set(1, 1, 1);
            PartyManager.RequestSave();
            TimeCounter.Sync();
            yield return new WaitForSeconds(go.GetComponent<YouWin>().Delay);
            if (ending != null && !Cutscenes.SKIP)
                ending.Present("Scoreboard");
            else
                UnityEngine.SceneManagement.SceneManager.LoadScene("Scoreboard");
       
        }
    }

    /// <summary>
    /// Failure flow: after the views settle, it shows the lose popup, covers the board and saves.
    /// One second later it asks the player whether to retry.
    /// </summary>
    private IEnumerator EndGame()
    {
        if (!_finishing)
        {
            _finishing = true;
            Debug.Log("EndGame ");
            m_dropManager.CollectAllDrops();
            m_broadcaster.TriggerEnd();

            yield return null;
            yield return null;
            while (!ViewStack.IsPreTickDone)
            {
                yield return null;
            }
            yield return null;
            yield return null;
            while (!ViewStack.IsPosTickDone)
            {
                yield return null;
            }

            CreatePopUp("GUI/PlayersLose");
            m_fade.Set(1);
            PartyManager.RequestSave();
            yield return new WaitForSeconds(1);
            TwoStageFutureWithPermission<bool> future = DialogService.Confirmation("GAME_OVER_DIALOG_MESSAGE", "GAME_OVER_DIALOG_TITLE", EPopupTitleColor.Red, "GAME_OVER_DIALOG_OK", "GAME_OVER_DIALOG_CANCEL", (ITransformPositionProvider)null);
            // On retry, this warning callback does the restart: broken piece views are removed,
            // the run's level is reset, and StartNextLevel rebuilds everything. Declining only
            // stops the music here; OnCompletion then loads the menu.
            future.OnCompletionWarning = (bool retry, float delay) =>
            {
                if (retry)
                {
                    _finishing = false;
                    DestroyBrokenPieces();
                    m_currentRun.ResetLevel();

                    StartNextLevel(0f);
                }
                else
                    GameScenarioManager.StopMusic();
            };
            future.OnCompletion = (bool retry) =>
            {
                if (retry)
                {
                    _finishing = false;
                    Debug.Log("Retry");
                }
                else
                {
                    this.GoToMenu();
                }

            };
        }

    }

    /// <summary>
    /// A completed level goes to EndGameWin instead of a stage transition.
    /// </summary>
    private void OnLevelCompleted(ILevel level)
    {
        Debug.Log("OnMissionCompleted ");
        m_block = true;
        IsInGame = false;
        StartCoroutine(EndGameWin(level.EndingCutscene));
    }

    /// <summary>
    /// Relays the run's event to view listeners through the static broadcaster.
    /// </summary>
    private void BeforeVikingFinish(IPiece piece)
    {
        Debug.Log("BeforeVikingFinish " + piece);
        m_broadcaster.TriggerVikingFinish(piece);
    }

    /// <summary>
    /// Level failure and party destruction both lead to EndGame; _finishing keeps only the first of
    /// them running.
    /// </summary>
    private void OnLevelFail(ILevel level)
    {
        Debug.Log("OnMissionFail ");
        m_block = true;
        IsInGame = false;

        TimeCounter.Sync();

        StartCoroutine(EndGame());
    }

    private void OnPartyDestruction()
    {
        Debug.Log("OnPartyDestruction ");
        m_block = true;
        IsInGame = false;
        StartCoroutine(EndGame());
    }

    private void OnMonsterExplosion(PiecePosition pos)
    {
        Vector3 plosionPos = GetCellPosition(pos);
        m_monsterExplosion.PlayFx(plosionPos);
        m_monsterExplosionSound.Play(plosionPos);
    }

    /// <summary>
    /// Feedback is deferred through ExecuteOnNextTick, so it spawns between the pre-tick and
    /// post-tick of a later TickStack pass instead of immediately.
    /// </summary>
    private void AllClear(uint xpValue)
    {
        ExecuteOnNextTick(() =>
        {
            AllClearFeedback(xpValue);
        }
        );
    }

    private void AllClearFeedback(uint xpValue)
    {
        GameObject go = Instantiate(m_allClear) as GameObject;
        AllClearFxController fx = go.GetComponent<AllClearFxController>();
        fx.SetXP(xpValue);
        Debug.Log("All clear " + xpValue);
    }


    /// <summary>
    /// Queued actions run once, in the order they were added, inside TickStack after the
    /// broadcaster's tick and any dialog hold; the list is then cleared.
    /// </summary>
    public void ExecuteOnNextTick(Action act)
    {
        m_actionsForNextTick.Add(act);
    }

    private List<Action> m_actionsForNextTick = new List<Action>();

    private void OnItemExchangedForGold()
    {
        TemporaryNotification("ItemExchangedForGold");
    }

    /// <summary>
    /// Reloads the backpack and reverts XP, then starts the coroutine by name. StartCoroutine with
    /// a string looks the method up at runtime, so renaming PartyRessurectedCoroutine breaks this
    /// call without a compile error.
    /// </summary>
    private void OnPartyRessurected()
    {
        m_block = true;
        IsInGame = false;
        Backpack.Instance.Load();
        RevertPartyData();
        StartCoroutine("PartyRessurectedCoroutine");
    }

    /// <summary>
    /// No new level is built here. Once the message is dismissed, drops and all piece views are
    /// destroyed and gameplay unblocks, after which UpdatePieceView recreates views for the pieces
    /// still on the board.
    /// </summary>
    private IEnumerator PartyRessurectedCoroutine()
    {
        m_broadcaster.TriggerEnd();
        while (!ViewStack.IsPreTickDone)
        {
            yield return null;
        }
        while (!ViewStack.IsPosTickDone)
        {
            yield return null;
        }
        IDelayedFuture dilayedFuture = DialogService.Message("CantDieReviveMessage");
        dilayedFuture.OnCompletion = delegate
        {
            m_dropManager.DestroyAllDrops();
            DestroyAllPieces();
            m_block = false;
            IsInGame = true;
        };
    }

    /// <summary>
    /// Static, so listeners registered through EventBroadcaster are shared by every board instance.
    /// </summary>
    private static ViewBoardEventsBroadcaster m_broadcaster = new CBoard.ViewBoardEventsBroadcaster();

    public static IViewBoardEventsBroadcaster EventBroadcaster
    {
        get
        {
            return m_broadcaster;
        }
    }

    private void GoToMenu()
    {
        LoadingScreenManager.LoadScene("Menu");
    }

    /// <summary>
    /// Begin and End each fire both a BroadEvent and a CEventSlot, so listeners on either
    /// registration interface see them. Tick has only the BroadEvent form, while AfterBegin, boss
    /// death and viking finish have only the slot form.
    /// </summary>
    private class ViewBoardEventsBroadcaster : IViewBoardEventsBroadcaster
    {
        private BroadEvent m_beginEvent = new BroadEvent();

        private BroadEvent m_endEvent = new BroadEvent();

        private BroadEvent m_tickEvent = new BroadEvent();


        private CEventSlot _begin = new CEventSlot();
        private CEventSlot _afterBegin = new CEventSlot();
        private CEventSlot _end = new CEventSlot();
        private CEventSlot _onBossRealDeath = new CEventSlot();
        private CEventSlot<IPiece> _viking_finish = new CEventSlot<IPiece>();

        public IBroadEventRegister BeginEvent
        {
            get
            {
                return m_beginEvent;
            }
        }

        public IBroadEventRegister EndEvent
        {
            get
            {
                return m_endEvent;
            }
        }

        public IBroadEventRegister TickEvent
        {
            get
            {
                return m_tickEvent;
            }
        }

        public IEventRegister AfterBegin
        {
            get
            {
                return _afterBegin;
            }
        }

        public IEventRegister NewBegin
        {
            get
            {
                return _begin;
            }
        }

        public IEventRegister NewEnd
        {
            get
            {
                return _end;
            }
        }

        public IEventRegister OnBossRealDeath
        {
            get
            {
                return _onBossRealDeath;
            }
        }

        public IEventRegister<IPiece> BeforeVikingFinish
        {
            get
            {
                return _viking_finish;
            }
        }

        public void TriggerAfterBegin()
        {
            _afterBegin.Trigger();
        }

        public void TriggerBegin()
        {
            this.m_beginEvent.Trigger();
            _begin.Trigger();
        }

        public void TriggerEnd()
        {
            this.m_endEvent.Trigger();
            _end.Trigger();
        }

        public void TriggerTick()
        {
            this.m_tickEvent.Trigger();
        }

        public void TriggerVikingFinish(IPiece piece)
        {
            _viking_finish.Trigger(piece);
        }

        public void TriggerBossDeath()
        {
            Debug.LogError("TriggerBossDeath");
            _onBossRealDeath.Trigger();
        }

    }

    /// <summary>
    /// Records which viking stands in each lane: the list is padded with nulls up to lane, any slot
    /// already holding this viking is cleared, then the lane is set. Example: an empty list and
    /// lane 2 give [null, null, v]; a later call with v and lane 0 gives [v, null, null].
    /// </summary>
    private static void NotifyViking(int lane, IVikingData viking)
    {
        while (lane >= s_scoreboardVikings.Count)
        {
            s_scoreboardVikings.Add(null);
        }
        for (int i = 0; i < s_scoreboardVikings.Count; i++)
        {
            if (s_scoreboardVikings[i] == viking)
            {
                s_scoreboardVikings[i] = null;
            }
        }
        s_scoreboardVikings[lane] = viking;
    }

    /// <summary>
    /// Captured by SaveInitialData in Awake; being static, they stay readable after this scene
    /// unloads.
    /// </summary>
    public static ulong LevelBeginGold { get; private set; }
    public static ulong LevelBeginFuel { get; private set; }

    /// <summary>
    /// Called only from Awake, so the values reflect the party when the board scene loads, not at
    /// each stage. XP entries are overwritten for each viking, but the dictionary is not cleared
    /// here.
    /// </summary>
    private void SaveInitialData()
    {
        IVikingParty party = PartyManager.Party;
        LevelBeginGold = party.Economy.Gold;
        LevelBeginFuel = party.Economy.Fuel;

        foreach (IVikingData data in party.Pool)
        {
            s_levelBeginXP[data] = data.XP;
            
        }
    }

    /// <summary>
    /// Called at every level start; RevertPartyData later calls RevertXP on the same pool when the
    /// party is resurrected.
    /// </summary>
    private void SnapPartyData()
    {
        IVikingParty party = PartyManager.Party;
        foreach (IVikingData data in party.Pool)
        {
            data.SnapXP();
        }
    }

    private void RevertPartyData()
    {
        foreach (IVikingData data in PartyManager.Party.Pool)
        {
            data.RevertXP();
        }
    }

    public static Dictionary<IVikingData, int> s_levelBeginXP = new Dictionary<IVikingData, int>();
    public static List<IVikingData> s_scoreboardVikings = new List<IVikingData>();

    private SpriteColorAlphaControl m_fade;

    /// <summary>
    /// Rebuilds the board for the run's current part. It snapshots XP and clears old drops and
    /// views. It then applies the part's scenario, falling back to the level's, re-randomizes flags
    /// from the part, level and scenario groups, and requests one lane flag per lane. Finally it
    /// picks the audio snapshot by act, reveals the board, fires OnSceneStart, and schedules
    /// spawning followed by unblocking.
    /// </summary>
    private void StartNextLevel(float delay)
    {
        SnapPartyData();
        m_dropManager.DestroyAllDrops();
        DestroyAllPieces();

        var part = m_currentRun.CurrentPart;
        GameScenarioDefinition def = part.Scenario ?? m_currentRun.Level.Scenario;
        GameScenarioManager.SetScenario(def);
        IGameScenarioInstance scenario = GameScenarioManager.Current;
        scenario.ClearFlags();
        scenario.RandomizeFlags(new FlagsCollectionGroup(part.ScenarioFlags, m_currentRun.Level.ScenarioFlags, def.ScenarioFlags));
        var lanesNames = GameScenarioDefinition.LANES_FLAGS;
        // Lane y is mapped through part.realY before indexing LANES_FLAGS, so the flags follow the
        // real lane order rather than the loop index.
        for (int y = 0, lanes = part.Lanes; y < lanes; y++)
            scenario.RequestFlag(lanesNames[part.realY(y)],this);
        scenario.UpdatePart(m_currentRun.CurrentPart);
        switch(CurrentAct)
        {
            case 1 : SnapshotController.Request(SnapshotController.ESnapshot.Ship); break;
            case 3: SnapshotController.Request(IsTemple ? SnapshotController.ESnapshot.Temple : SnapshotController.ESnapshot.Moon); break;
            default: SnapshotController.Request(SnapshotController.ESnapshot.Planet); break;
        }
        m_fade.Set(0);
        _onStart.Trigger();
        float delayEndSpawn = SpawnVikings(delay);
        StartCoroutine(UnblockGameplay(delayEndSpawn));
    }

    /// <summary>
    /// Starts one delayed spawn coroutine per board cell and returns the time by which all should
    /// have appeared, plus 0.5 s. initialDelay is reassigned to 0.25, so max starts there whatever
    /// is passed. Example: if the longest cell delay is 1.9 s, UnblockGameplay waits 2.4 s.
    /// </summary>
    private float SpawnVikings(float initialDelay)
    {
        initialDelay = 0.25f;
        var delaysDictionary = GetSpawnDelays(initialDelay);

        float max = initialDelay;
        foreach(var spawnData in delaysDictionary)
        {
            StartCoroutine(SpawnPiece(m_currentRun.Board.GetPiece(spawnData.Key), spawnData.Value));
            max = Mathf.Max(max, spawnData.Value);
        }
        return max + 0.5f;
    }

    private interface IStartPositionDelay
    {
        float Evaluate(int x, int y);
    }

    private class ArrowPaternDelay : IStartPositionDelay
    {
        private int m_width, m_height;
        private bool m_foward;

        public ArrowPaternDelay(int width, int height, bool foward)
        {
            m_width = width;
            m_height = height;
            m_foward = foward;
        }

        /// <summary>
        /// The delay grows with distance from the middle row and with the column. With height 5,
        /// mid is 2: row 1 gives one step, row 3 at an odd column gives 3-2=1, and row 3 at an even
        /// column gives 3-(2+1)=0. Row 4 at column 1 gives 2 steps, so 2*0.4+1*0.3=1.1. With
        /// m_foward false, columns count down from m_width, so the far side comes first.
        /// </summary>
        public float Evaluate(int x, int y)
        {
            int mid = m_height / 2;
            if (y > mid)
            {
                y = y - (mid + (x % 2 == 0 ? 1 : 0));
            }
            else
            {
                y = mid - y;
            }
            if (!m_foward)
                x = m_width - x;
            return (y * 0.4f) + (x * 0.3f);
        }
    }

    private class RandomPaternDelay : IStartPositionDelay
    {
        private float m_max;
        public RandomPaternDelay(float max)
        {
            this.m_max = max;
        }
        public float Evaluate(int x, int y)
        {
            return UnityEngine.Random.Range(0f, m_max);
        }
    }

    /// <summary>
    /// The first pass gives each viking cell 0.8 s plus the arrow delay and records the viking by
    /// its real lane. The second pass gives every remaining cell 0.5 s plus a random 0 to 0.25 s,
    /// at most 0.75 s. So every non-viking cell starts before any viking, whose delay is at least
    /// 0.8 s.
    /// </summary>
    private Dictionary<PiecePosition, float> GetSpawnDelays(float initialDelay)
    {
        Dictionary<PiecePosition, float> dictionary = new Dictionary<PiecePosition, float>();
        int width = m_currentRun.Board.Columns;
        int height = m_currentRun.Board.Rows;
        
        IStartPositionDelay delay = new ArrowPaternDelay(width, height, true);
        
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var pos = new PiecePosition(x, y);
                var piece = m_currentRun.Board.GetPiece(pos);
                if(piece.IsViking)
                {
                    dictionary.Add(pos, 0.8f + delay.Evaluate(x, y));
                    var realY = GameScenarioManager.Current.Guide.RealY(y);
                    NotifyViking(realY, ((piece as LogicVikingPiece).VikingData));
                }
            }
        }
        delay = new RandomPaternDelay(0.25f);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var pos = new PiecePosition(x, y);
                if(!dictionary.ContainsKey(new PiecePosition(x, y)))
                {
                    dictionary.Add(pos, 0.5f + delay.Evaluate(x, y)); 
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// The visitor skips null pieces and pieces that already have a view, so a delayed spawn never
    /// duplicates a view.
    /// </summary>
    private IEnumerator SpawnPiece(IPiece piece, float delay)
    {
        yield return new WaitForSeconds(delay);
        m_createVisitor.Visit(piece);
    }

    /// <summary>
    /// Waits out the spawn time and any entering pieces, fires Begin, and waits for dialogs to
    /// close. On the first level only, it then plays the start sound, shows the goals dialog when
    /// the level has objectives, waits for it, and starts the music. Then it fires AfterBegin,
    /// waits for dialogs again, and unblocks.
    /// </summary>
    private IEnumerator UnblockGameplay(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        while (PieceView.HasEnteringPieces)
        {
            yield return null;
        }
        m_broadcaster.TriggerBegin();
        while (DialogSystem.HasContent || DialogService.HasDialog)
        {
            yield return null;
        }

        if(_first)
        {
            _startLevelSFX.PlaySomeClip();

            IDelayedFuture future = null;
            IConditionsCollection goals = m_currentRun.Level.Objectives;
            if(goals.Count > 0)
            {
                GameObject go = (GameObject)UnityEngine.Object.Instantiate( Resources.Load("Dialog/Content/GoalsMessage"));
                GoalMessageController gc = go.GetComponent<GoalMessageController>();
                gc.SetGoals(goals);
                Debug.Log(m_currentRun.Level.Name);
                // This one level name turns on popping in the goals message.
                if(m_currentRun.Level.Name == "Act1Level1-1")
                {
                    gc.SetPopping(true);
                }
                future = DialogService.Message(go, "GOALS_TITLE", EPopupTitleColor.Orange, "GOALS_DISMISS");
            }
            while (future != null && !future.IsComplete)
            {
                yield return null;
            }
            _first = false;
            GameScenarioManager.StartMusic(m_currentRun.Level.MusicTheme);
        }
            m_broadcaster.TriggerAfterBegin();
        while (DialogSystem.HasContent || DialogService.HasDialog)
        {
            yield return null;
        }
        // Besides the resurrection callback, this is the only place the static block is lifted.
        m_block = false;
        IsInGame = true;
    }
    
    public InGameGestureManager InGameGestureManager
    {
        get
        {
            return m_inGameGestureManager;
        }
    }

    private GameObject m_currentPopUp;

    private void CreatePopUp(string path)
    {
        m_currentPopUp = Utils.InstantiateFromResources<GameObject>(path,this.transform.position,Quaternion.identity);
    }

    /// <summary>
    /// Created on first access, so TickStack and the ending coroutines all share one CViewStack.
    /// </summary>
    public CViewStack ViewStack
    {
        get
        {
            if (m_viewStack == null)
            {
                m_viewStack = new CViewStack(this);
            }
            return m_viewStack;
        }
    }
    /// <summary>
    /// Keeps the last DialogService state, so the InGameMenu snapshot is requested or removed only
    /// when that state changes.
    /// </summary>
    bool _hasDialog = false;
    private void Update()
    {
        if(_hasDialog != DialogService.HasDialog)
        {
            _hasDialog = DialogService.HasDialog;
            if(_hasDialog) SnapshotController.Request(SnapshotController.ESnapshot.InGameMenu, this);
            else SnapshotController.RemoveRequest(SnapshotController.ESnapshot.InGameMenu, this);
        }

        m_inGameGestureManager.Update();
        m_dropManager.UpdateDropView();

        // Gestures and drop views update even while blocked; piece focus, caster notifications and
        // the timer wait for the block to lift.
        if(IsBlocked())
            return;

        UpdatePieceView();
        UpdateCaster();

        if (CheatClass.IsOn && Input.GetKeyDown(KeyCode.O))
        {
            AllClearFeedback(99);
        }

        // IsInGame is set alongside m_block but tested separately, so the timer advances only
        // while both allow it.
        if (IsInGame)    
            m_currentRun.IncreaseTimer(Time.deltaTime);
    }

    public void TemporaryNotification(string msg)
    {
        m_notificationBox.Instance.AddContent(msg, 2);
    }

    /// <summary>
    /// When the caster changes, the notification's keys are built from SkillName. Example:
    /// SkillName X gives X_DESCRIPTION with X_Icon for a backpack item, and X with the runtime type
    /// name and X_ACTION for a viking piece. A NullCaster removes the notification.
    /// </summary>
    private void UpdateCaster()
    {
        if (m_oldCaster != m_currentRun.Caster)
        {
            if (m_currentRun.Caster is NullCaster)
            {
                m_notificationBox.Instance.RemoveNotification();
            }
            else if (m_currentRun.Caster is CBackpackItemCasterAdapter)
            {
                m_notificationBox.Instance.AddContent(m_currentRun.Caster.SkillName + "_DESCRIPTION", m_currentRun.Caster.SkillName + "_Icon");
            }
            else if (m_currentRun.Caster is LogicVikingPiece)
            {
                m_notificationBox.Instance.AddContent(m_currentRun.Caster.SkillName,m_currentRun.Caster.GetType().ToString(), m_currentRun.Caster.SkillName + "_ACTION");
            }
            else
            {
                m_notificationBox.Instance.AddContent(m_currentRun.Caster.SkillName, m_currentRun.Caster.SkillName + "_Icon");
            }
            m_oldCaster = m_currentRun.Caster;
        }
    }

    /// <summary>
    /// One stack step per pass: the command stack ticks only when it has queued commands and no
    /// dialog content is shown. The pass then runs the view pre-tick, broadcasts the tick, holds
    /// while dialogs show, runs deferred actions, runs the post-tick, and removes broken piece
    /// views before yielding a frame.
    /// </summary>
    private IEnumerator TickStack()
    {
        while (true)
        {
            bool tick = m_currentRun.Board.GameStack.CommandsQueueCount > 0 && !DialogSystem.HasContent;
            
            if (tick)
            {
                // The first viking-sourced command that accumulates combo is reported as the XP
                // igniter for this step.
                CCommand igniter = m_currentRun.Board.GameStack.FirstOrDefault((cmd) => { return cmd.Source != null && cmd.Source.IsViking && cmd.AcumulateCombo; });
                if (igniter != null)
                {
                    XpAcumulator.Igniter(igniter.Source as LogicVikingPiece);
                }
                // ComboCount rises by one for each step whose stack holds any combo-accumulating
                // command, and drops to 0 on any step without one or any pass without a tick.
                // Example: three such steps in a row report combos 1, 2, 3.
                if (m_currentRun.Board.GameStack.Count((cmd) => { return cmd.AcumulateCombo; }) > 0)
                {
                    ++ComboCount;
                    DataGathering.Achievements.NotifyCombo(ComboCount);
                    XpAcumulator.StackValidTick();

                } else
                {
                    ComboCount = 0;
                    XpAcumulator.EventsOver();
                }

                m_currentRun.Board.GameStack.Tick();
            }
            else
            {
                ComboCount = 0;
                XpAcumulator.EventsOver();
            }
            ViewStack.ExecutePreTick();
            while (!(ViewStack.IsPreTickDone))
            {
                yield return null;
            }
            m_broadcaster.TriggerTick();
            // While dialog content is shown, the post-tick is held each frame, so deferred actions
            // and post-tick views wait for the dialog to close.
            while (DialogSystem.HasContent)
            {
                ViewStack.HoldPosTick();
                yield return null;
            }
            foreach (Action act in m_actionsForNextTick)
            {
                act();
            }
            m_actionsForNextTick.Clear();
            ViewStack.ExecutePosTick();

	        while (!(ViewStack.IsPosTickDone))
	        {
		        yield return null;
	        }
	        // Broken piece views are removed only after the post-tick views have finished.
	        DestroyBrokenPieces();
	        yield return null;
        } 
    }

    /// <summary>
    /// Returns null when the piece has no view.
    /// </summary>
    public PieceView GetPieceView(IPiece piece)
    {
        PieceView pieceView;
        m_piecesViews.TryGetValue(piece, out pieceView);
        return pieceView;
    }

    private void DestroyBrokenPieces()
    {
        for (int i = 0; i < m_currentRun.Board.BrokenPieces.Count; i++)
        {
            DestroyPiece(m_currentRun.Board.BrokenPieces[i]);
        }
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the objects still exist while this loop
    /// runs; the map is cleared afterwards.
    /// </summary>
    private void DestroyAllPieces()
    {
        foreach (var pieceView in m_piecesViews)
        {
            Destroy(pieceView.Value.gameObject);
        }
        m_piecesViews.Clear();
    }

    /// <summary>
    /// Pieces without a view are ignored, so DestroyBrokenPieces can pass any broken piece.
    /// </summary>
    private void DestroyPiece(IPiece piece)
    {
        if (!m_piecesViews.ContainsKey(piece))
            return;
        PieceView tempPieceView;
        tempPieceView = m_piecesViews[piece];
        m_piecesViews.Remove(piece);
        Destroy(tempPieceView.gameObject);
    }

    /// <summary>
    /// Creates views for new board pieces, then clears focus and recomputes it from the current
    /// caster: primary focus on its valid positions and on its own piece, secondary focus on its
    /// second positions. The DebugUtils calls only draw markers at those cells.
    /// </summary>
    private void UpdatePieceView()
    {
        foreach (IPiece piece in m_currentRun.Board)
        {
            m_createVisitor.Visit(piece);
        }
        foreach(KeyValuePair<IPiece, PieceView> p in m_piecesViews)
        {
            // Focus is reset only on views whose logic piece still sits at its recorded position
            // on the board.
            if(m_currentRun.Board.GetPiece(p.Value.LogicPiece.Position).Equals(p.Value.LogicPiece)) 
            {
                p.Value.SetOnFocus(false);
                p.Value.SetOnSecondFocus(false);
            }
        }
        List<PiecePosition> positions = m_currentRun.Caster.ValidPositions;
        List<PiecePosition> secondPositions = m_currentRun.Caster.SecondValidPositions;
        PieceView pieceView = null;
        foreach (PiecePosition pos in positions)
        {
            Vector3 posi = Guaranteed<CBoard>.Instance.GetCellPosition(pos);
            DebugUtils.X(posi, Vector3.right, Vector3.back, 0.1f, Color.red);
            if (m_piecesViews.TryGetValue(m_currentRun.Board.GetPiece(pos), out pieceView))
            {
                pieceView.SetOnFocus(true);
            }
        }
        foreach (PiecePosition pos in secondPositions)
        {
            Vector3 posi = Guaranteed<CBoard>.Instance.GetCellPosition(pos);
            DebugUtils.Circle(posi, Vector3.right, Vector3.back, 0.1f, Color.blue);
            if (m_piecesViews.TryGetValue(m_currentRun.Board.GetPiece(pos), out pieceView))
            {
                pieceView.SetOnSecondFocus(true);
            }
        }
        if (m_piecesViews.TryGetValue(m_currentRun.Board.GetPiece(m_currentRun.Caster.Position), out pieceView))
        {
            pieceView.SetOnFocus(true);
        }
    }

    private void Tint(Color color)
    {
        var sprites =m_selectedPieceView.gameObject.GetComponentsInChildren<UISprite>();
        foreach(var sprite in sprites)
        {
            sprite.color = color;
        }
    }

    /// <summary>
    /// An empty piece clears the current selection. Otherwise the previous view is untinted and the
    /// new piece's view, if any, is tinted blue.
    /// </summary>
    public void HighlightPiece(IPiece piece)
    {
        if (piece.IsEmpty && m_selectedPieceView)
        {
            Tint(Color.white);
            m_selectedPieceView = null;
        }
        else
        {
            if (m_selectedPieceView)
                Tint(Color.white);
            // TryGetValue writes null into m_selectedPieceView when the piece has no view, which
            // clears the selection.
            if (m_piecesViews.TryGetValue(piece, out m_selectedPieceView))
            {
                Tint(Color.blue);
            }
        }
    }

    public CRun CurrentMatch
    {
        get
        {
            return m_currentRun;
        }
    }

    /// <summary>
    /// A delay of zero or less executes at once, in the caller's frame; otherwise a coroutine
    /// executes after that many seconds.
    /// </summary>
    public void Post(IExecutable executable, float delay)
    {
        if (delay <= 0)
            executable.Exec();
        else
            StartCoroutine(DelayExecute(executable, delay));
    }

    private IEnumerator DelayExecute(IExecutable executable, float delay)
    {
        yield return new WaitForSeconds(delay);
        executable.Exec();
    }

    /// <summary>
    /// Positions come from the current scenario's guide, so they follow whichever scenario
    /// StartNextLevel last set.
    /// </summary>
    public Vector3 GetCellPosition(PiecePosition pos)
    {
        return GameScenarioManager.Current.Guide.CellPosition(pos);
    }

    private interface ILogicBoardVisitor
    {
        bool Visit(IPiece piece);
    }

    private class CCreatePieceViewsVisitor : CBoard.ILogicBoardVisitor
    {
        private CBoard m_parent;

        private Dictionary<IPiece, PieceView> m_piecesViews;

        public CCreatePieceViewsVisitor(CBoard parent, Dictionary<IPiece, PieceView> piecesViews)
        {
            m_piecesViews = piecesViews;
            m_parent = parent;
        }

        /// <summary>
        /// Always returns true; the only effect is adding a view the first time a non-null piece is
        /// seen.
        /// </summary>
        public bool Visit(IPiece piece)
        {
            if (piece == null || m_piecesViews.ContainsKey(piece))
                return true;
            PieceView pieceView = m_parent.m_pieceManager.CreateView(piece, m_parent.transform);
            m_piecesViews.Add(piece, pieceView);
            return true;
        }
    }
}
