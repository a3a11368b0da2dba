/*
 * Awake prepares the run and starts it, and Start then launches the per-frame stack ticker and
 * opens the run's current stage. The run's events are the only way the flags change: part end
 * moves on to the next stage, while completion, failure and party death all go through EndGame.
 * IsInGame decides whether Update counts time. Completed and Failed stay set until Retry clears
 * Failed, and callers read them to decide what to do next.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does with the run what the Main scene's CBoard does, leaving out its views: it creates the run,
/// ticks the game stack each frame, counts the level's time and handles part end, level completion,
/// level failure, the party's revival on a tutorial level, a piece's description and retry. What happens
/// is written to Output.
/// </summary>
public class BoardHost : MonoBehaviour
{
    private CRun m_currentRun;
    /// <summary>
    /// Counts ticked frames in a row whose stack held a combo-accumulating command. Any other frame
    /// resets it to 0.
    /// </summary>
    private int m_comboCount;

    /// <summary>
    /// Awake sets this to the console. A caller that sets it after AddComponent replaces it, and
    /// because the handlers read the property when they fire, later messages go to the new writer.
    /// </summary>
    public TextWriter Output { get; set; }

    public CRun Run
    {
        get { return m_currentRun; }
    }

    public bool IsInGame { get; private set; }

    public bool Completed { get; private set; }

    public bool Failed { get; private set; }

    /// <summary>
    /// True while commands wait on the stack or the dialog system shows content. Program's Settle
    /// keeps running frames until this turns false.
    /// </summary>
    public bool Busy
    {
        get { return m_currentRun.Board.GameStack.CommandsQueueCount > 0 || DialogSystem.HasContent; }
    }

    /// <summary>
    /// Searches every world's nodes for a LevelInstance with this exact name. On a match it chooses
    /// that node, turns on cutscene skipping when the party has already cleared it, and returns
    /// true. With no match it returns whatever LevelManager.Choose(levelName) returns.
    /// </summary>
    public static bool ChooseLevel(string levelName)
    {
        foreach (WorldInstance world in WorldScreenData.AllWorlds)
        {
            foreach (WorldNode node in world.NodeEnumerable)
            {
                var level = node.Data as LevelInstance;
                if (level != null && level.name == levelName)
                {
                    LevelManager.Choose(node, level);
                    Cutscenes.SKIP = PartyManager.Party.Progression.Cleared(node);
                    return true;
                }
            }
        }
        return LevelManager.Choose(levelName);
    }

    public static void ChooseValhalla(int rank)
    {
        LevelManager.Choose(new ValhallaManager.ValhallaLevelProvider(ValhallaBalance.Default, rank), rank);
    }

    private void Awake()
    {
        Output = Console.Out;
        TimeCounter.Sync();
        // Records each viking's XP at the level's start. AnimatedScoreboardXpBar later grows its
        // bar from this value.
        CBoard.s_scoreboardVikings.Clear();
        NotificationSystemCanvas.Request();
        QuestUpdater.Request();
        foreach (IVikingData data in PartyManager.Party.Pool)
        {
            CBoard.s_levelBeginXP[data] = data.XP;
        }
        Backpack.Instance.OnItemExchangedForGold.Register(() => Output.WriteLine("item exchanged for gold"));
        // The listeners go on before Start, so the handlers see any event the run raises while it
        // starts.
        m_currentRun = new CRun();
        RegisterListeners(m_currentRun);
        m_currentRun.Start();
    }

    private void RegisterListeners(CRun run)
    {
        run.OnPartyDestruction.Register(OnPartyDestruction);
        run.OnPartyRessurection.Register(OnPartyRessurected);
        run.OnDescriptionRequest.Register(piece => PieceDescriptionDialogInfo.OpenDescription(piece, true));
        run.Events.OnPartEnd.Register(OnPartEnd);
        run.Events.OnLevelCompleted.Register(OnLevelCompleted);
        run.Events.OnLevelFail.Register(OnLevelFail);
        // The destruction logger is added to each board as its build stage ends, because the board
        // only exists from that point.
        run.Events.AfterBuildStage.Register(board => board.Events.OnPieceDestruction.Register(
            piece => Output.WriteLine("destroyed " + piece.GetType().Name + " at " + piece.Position)));
        IEconomy economy = PartyManager.Party.Economy;
        // "+#;-#" prints the change with its sign. For example, a gain of 5 with 40 gold in total
        // prints "gold +5 = 40".
        economy.OnGoldValueChanged.Register(gold => Output.WriteLine("gold " + gold.ToString("+#;-#") + " = " + economy.Gold));
        economy.OnFuelValueChanged.Register(fuel => Output.WriteLine("fuel " + fuel.ToString("+#;-#") + " = " + economy.Fuel));
        Backpack.Instance.OnSlotChange.Register((slot, item) => Output.WriteLine("backpack item " + slot + ": " + item));
    }

    private void Start()
    {
        DataGathering.Init();
        ValhallaManager.ResetData();
        StartCoroutine(TickStack());
        // Begins at the run's current stage, so the first part printed is that stage plus one.
        StartNextLevel(m_currentRun.Level.Stage);
    }

    private void OnDestroy()
    {
        m_currentRun.Finish();
    }

    /// <summary>
    /// The XP snapshot taken here is the value OnPartyRessurected reverts to. Stages count from 0
    /// but are printed from 1. Setting IsInGame restarts the level timer in Update.
    /// </summary>
    private void StartNextLevel(int stage)
    {
        foreach (IVikingData data in PartyManager.Party.Pool)
        {
            data.SnapXP();
        }
        Output.WriteLine("part " + (stage + 1) + " of " + m_currentRun.Level.Name);
        IsInGame = true;
    }

    /// <summary>
    /// The timer stops first, and drops are collected before the save is requested. The next stage
    /// then starts at once, without waiting for input.
    /// </summary>
    private void OnPartEnd(ILevelPart part, int stage)
    {
        Output.WriteLine("part " + (stage + 1) + " ended");
        IsInGame = false;
        ValhallaManager.NotifyPartPass(stage);
        CollectAllDrops();
        PartyManager.RequestSave();
        TimeCounter.Sync();
        StartNextLevel(stage + 1);
    }

    /// <summary>
    /// Only positions that hold a piece are visited. Each of their uncollected drops is collected.
    /// </summary>
    private void CollectAllDrops()
    {
        ILogicBoard board = m_currentRun.Board;
        foreach (IPiece piece in board)
        {
            foreach (IDrop drop in board.GetDrops(piece.Position).Where(d => !d.IsCollected))
            {
                drop.Collect();
            }
        }
    }

    private void OnLevelCompleted(ILevel level)
    {
        Output.WriteLine("level completed: " + level.Name);
        Completed = true;
        EndGame();
    }

    private void OnLevelFail(ILevel level)
    {
        Output.WriteLine("level failed: " + level.Name);
        Failed = true;
        EndGame();
    }

    /// <summary>
    /// The party's death is handled like a failed level, so Retry works after it too.
    /// </summary>
    private void OnPartyDestruction()
    {
        Output.WriteLine("the party is dead");
        Failed = true;
        EndGame();
    }

    /// <summary>
    /// The backpack is reloaded and the XP goes back to the snapshot from the part's start. The
    /// timer stays stopped until the revive message completes.
    /// </summary>
    private void OnPartyRessurected()
    {
        Output.WriteLine("the party is revived");
        IsInGame = false;
        Backpack.Instance.Load();
        foreach (IVikingData data in PartyManager.Party.Pool)
        {
            data.RevertXP();
        }
        DialogService.Message("CantDieReviveMessage").OnCompletion = delegate
        {
            IsInGame = true;
        };
    }

    /// <summary>
    /// Leaves Completed and Failed as they are. Only Retry clears Failed.
    /// </summary>
    private void EndGame()
    {
        IsInGame = false;
        CollectAllDrops();
        PartyManager.RequestSave();
        TimeCounter.Sync();
    }

    /// <summary>
    /// Resets the level and restarts it at the run's current stage. Completed is not touched.
    /// </summary>
    public void Retry()
    {
        Failed = false;
        m_currentRun.ResetLevel();
        StartNextLevel(m_currentRun.Level.Stage);
    }

    /// <summary>
    /// i is a 0-based slot. While the blue backpack is active it supplies and uses the item. A
    /// quick-use item is used at once with no target positions; any other item is stored as the
    /// run's selection.
    /// </summary>
    public void SelectItem(int i)
    {
        IItem item = BlueBackpackLogic.IsActive ? BlueBackpackLogic.GetItem(i) : Backpack.Instance.GetItem(i);
        if (item.QuickUse)
        {
            if (BlueBackpackLogic.IsActive)
            {
                BlueBackpackLogic.UseItem(i, m_currentRun.Board, new PiecePosition[0]);
            }
            else
            {
                Backpack.Instance.UseItem(i, m_currentRun.Board, new PiecePosition[0]);
            }
        }
        else
        {
            m_currentRun.SelectedItem = i;
        }
    }

    /// <summary>
    /// Runs once per frame and never ends. A frame ticks the stack only when commands are waiting
    /// and no dialog content is showing.
    /// </summary>
    private IEnumerator TickStack()
    {
        while (true)
        {
            bool tick = m_currentRun.Board.GameStack.CommandsQueueCount > 0 && !DialogSystem.HasContent;

            if (tick)
            {
                // On each ticked frame, the first viking-sourced combo command on the stack is
                // handed to the XP accumulator as its igniter.
                CCommand igniter = m_currentRun.Board.GameStack.FirstOrDefault((cmd) => { return cmd.Source != null && cmd.Source.IsViking && cmd.AcumulateCombo; });
                if (igniter != null)
                {
                    XpAcumulator.Igniter(igniter.Source as LogicVikingPiece);
                }
                // For example, three ticked frames in a row with a combo command notify combos 1,
                // 2 and 3. The next frame without one resets the count and ends the XP
                // accumulation.
                if (m_currentRun.Board.GameStack.Count((cmd) => { return cmd.AcumulateCombo; }) > 0)
                {
                    ++m_comboCount;
                    DataGathering.Achievements.NotifyCombo(m_comboCount);
                    XpAcumulator.StackValidTick();
                }
                else
                {
                    m_comboCount = 0;
                    XpAcumulator.EventsOver();
                }

                m_currentRun.Board.GameStack.Tick();
            }
            else
            {
                // An empty stack, or one held by a dialog, also breaks the combo.
                m_comboCount = 0;
                XpAcumulator.EventsOver();
            }
            yield return null;
        }
    }

    private void Update()
    {
        // The level's time only grows while IsInGame is set, so it pauses between a part's end and
        // the revive message's completion.
        if (IsInGame)
        {
            m_currentRun.IncreaseTimer(Time.deltaTime);
        }
    }
}
