/*
 * Runs one level at play time on top of an ILevelData. Objective, reward and fail-condition
 * collections are built at construction, and pieces are created through a factory built from the
 * current part's layout. Start activates the first part's game events and fires PartChanged and
 * then Start, after which objectives and fail conditions are initialised with the run. Finish and
 * Complete wind this down, and the _started flag makes each take effect only once per Start.
 * Setting IOldPieceFactory.Stage moves to another part: PartCleared fires for the old part, its
 * events are deactivated, the new part's events are activated unless cutscenes are skipped,
 * PartChanged fires and the factory is replaced.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : IOldPieceFactory, ILevel
{
    /// <summary>
    /// Each slot is exposed twice over the same object: as IEventRegister for subscribing and as
    /// IEventTrigger for firing.
    /// </summary>
    public class LevelEvents : ILevelEvents
    {
        private CEventSlot _start = new CEventSlot();
        private CEventSlot _finish = new CEventSlot();
        private CEventSlot _complete = new CEventSlot();
        /// <summary>
        /// PartCleared and PartChanged pass the part data together with its stage number.
        /// </summary>
        private CEventSlot<ILevelPart, int> _partCleared = new CEventSlot<ILevelPart, int>();
        private CEventSlot<ILevelPart, int> _partChanged = new CEventSlot<ILevelPart, int>();

        public LevelEvents()
        {
        }

        public IEventRegister OnStart
        {
            get { return _start; }
        }
        public IEventRegister OnFinish
        {
            get { return _finish; }
        }
        public IEventRegister OnComplete
        {
            get { return _complete; }
        }
        public IEventRegister<ILevelPart, int> OnPartCleared
        {
            get { return _partCleared; }
        }
        public IEventRegister<ILevelPart, int> OnPartChanged
        {
            get { return _partChanged; }
        }

        public IEventTrigger Start
        {
            get { return _start; }
        }
        public IEventTrigger Finish
        {
            get { return _finish; }
        }
        public IEventTrigger Complete
        {
            get { return _complete; }
        }
        public IEventTrigger<ILevelPart, int> PartCleared
        {
            get { return _partCleared; }
        }
        public IEventTrigger<ILevelPart, int> PartChanged
        {
            get { return _partChanged; }
        }
    }
    /// <summary>
    /// Source of every level definition; the collections below are filled from it and most
    /// properties read straight through it.
    /// </summary>
    private ILevelData _data;
    private RewardsCollection _rewards = new RewardsCollection();
    private ConditionsCollection _objectives = new ConditionsCollection();
    private ConditionsCollection _conditions = new ConditionsCollection();

    /// <summary>
    /// Stage number passed to _data.GetPart, which resolves it to the nearest part at or below it,
    /// so not every stage needs a part of its own.
    /// </summary>
    private int _currentPart;
    private INewPieceFactory _pieceFactory;
    private List<ILevelEvent> _partEvents;
    /// <summary>
    /// Game events of the current part while they are active, otherwise null; UnregisterGameEvents
    /// deactivates and clears them.
    /// </summary>
    private IGameEventsCollection _gameEvents;
    /// <summary>
    /// Guards Start, Finish and Complete against repeated calls.
    /// </summary>
    private bool _started;
    private LevelEvents _events = new LevelEvents();

    /// <summary>
    /// _currentPart is still 0 here, so the piece factory is built for part 0 and pieces can be
    /// created before Start.
    /// </summary>
    public Level(ILevelData data)
    {
        _data = data;

        RebuildPieceFactory();

        RebuildObjectives();
        RebuildRewards();
        RebuildFailConditions();
    }

    /// <summary>
    /// Setting the current value does nothing. Otherwise the order matters: PartCleared fires with
    /// the old part before its events are deactivated, and _currentPart changes only after that
    /// cleanup. PartChanged fires once the new part's events are active, and the factory is rebuilt
    /// only after that, so PartChanged listeners still create pieces from the old part's layout.
    /// </summary>
    int IOldPieceFactory.Stage
    {
        get
        {
            return _currentPart;
        }
        set
        {
            if (_currentPart != value)
            {
                ILevelPart currentPartData = _data.GetPart(_currentPart);
                _events.PartCleared.Trigger(currentPartData, _currentPart);

                UnregisterGameEvents();

                #region part events
                if (_partEvents != null)
                {
                    for (int i = 0; i < _partEvents.Count; i++)
                    {
                        _partEvents[i].Deactivate();
                    }
                    _partEvents = null;
                }
                #endregion

                _currentPart = value;

                currentPartData = _data.GetPart(_currentPart);
                     
                Debug.LogError("Cutscenes.SKIP = " + Cutscenes.SKIP);
                // UnregisterGameEvents has just cleared _gameEvents, so with SKIP set no part
                // events are activated for the new part.
                if (!Cutscenes.SKIP) { _gameEvents = currentPartData.Events; }
                if (_gameEvents != null)
                {
					_gameEvents.Activate(currentPartData);
                }
                _events.PartChanged.Trigger(currentPartData, _currentPart);

                RebuildPieceFactory();
            }
        }
    }
    

    /// <summary>
    /// Takes effect only once until Finish. Part 0 is assigned directly instead of through Stage,
    /// so no PartCleared fires and the piece factory is not rebuilt here.
    /// </summary>
    public void Start(IRun run)
    {
        if (_started)
        {
            return;
        }
        _started = true;

        _currentPart = 0;

        ILevelPart currentPartData = _data.GetPart(_currentPart);
        Debug.LogWarning("Cutscenes.SKIP = " + Cutscenes.SKIP);
        // With SKIP set, no events are taken from the part.
        if (!Cutscenes.SKIP) { _gameEvents = currentPartData.Events; }
        if (_gameEvents != null)
        {
			_gameEvents.Activate(currentPartData);
        }

        _events.PartChanged.Trigger(currentPartData, _currentPart);
        _events.Start.Trigger();

        // Objectives and fail conditions receive the run only after the Start event has fired, so
        // Start listeners run first.
        Objectives.Init(run);
        FailConditions.Init(run);
    }

    /// <summary>
    /// Resets both condition collections, then returns to stage 0 through the Stage setter. If
    /// another part was current, PartCleared and PartChanged fire and the factory is rebuilt; at
    /// stage 0 nothing further happens. Rewards are left untouched.
    /// </summary>
    public void Reset()
    {
        _objectives.Reset();
        _conditions.Reset();
        ((IOldPieceFactory)this).Stage = 0;
    }

    /// <summary>
    /// Acts only after Start. _started is cleared before anything is fired, so a Finish reached
    /// again from a listener returns early. Fail conditions are finished before objectives.
    /// </summary>
    public void Finish()
    {
        if (!_started)
        {
            return;
        }

        _started = false;
        UnregisterGameEvents();

        _events.Finish.Trigger();

        FailConditions.Finish();
        Objectives.Finish();
    }

    /// <summary>
    /// Fires Complete and then delegates to Finish, so listeners see Complete before Finish; both
    /// are skipped unless the level was started.
    /// </summary>
    public void Complete()
    {
        if (!_started)
        {
            return;
        }
        
        _events.Complete.Trigger();

        Finish();
    }

    public string Name
    {
        get
        {
            return _data.Name;
        }
    }


    public GameScenarioDefinition Scenario
    {
        get
        {
            return _data.Scenario;
        }
    }

    public EMusicTheme MusicTheme
    {
        get
        {
            return _data.MusicTheme;
        }
    }

    public IChancesCollection ScenarioFlags
    {
        get
        {
            return _data.ScenarioFlags;
        }
    }

    /// <summary>
    /// Replaces the collection with a new one holding each objective fetched from the data by
    /// position. It runs only from the constructor, so the field initialiser's collection is
    /// discarded.
    /// </summary>
    private void RebuildObjectives()
    {
        _objectives = new ConditionsCollection();

        for (int i = 0; i < _data.ObjectivesCount; i++)
        {
            _objectives.Add(_data.GetObjective(i));
        }
    }

    private void RebuildRewards()
    {
        _rewards = new RewardsCollection();

        for (int i = 0; i < _data.RewardsCount; i++)
        {
            _rewards.Add(_data.GetReward(i));
        }
    }

    private void RebuildFailConditions()
    {
        _conditions = new ConditionsCollection();

        for (int i = 0; i < _data.FailConditionsCount; i++)
        {
            _conditions.Add(_data.GetFailCondition(i));
        }
    }

    /// <summary>
    /// Same nearest-lower lookup as ILevelData.GetPart: a part ID between two part indexes resolves
    /// to the lower one.
    /// </summary>
    public ILevelPart GetPart(int part)
    {
        return _data.GetPart(part);
    }

    public IConditionsCollection Objectives
    {
        get
        {
            return _objectives;
        }
    }

    public IConditionsCollection FailConditions
    {
        get
        {
            return _conditions;
        }
    }

    public IRewardCollection Rewards
    {
        get
        {
            return _rewards;
        }
    }

    public FungusCutscene StartCutscene
    {
        get
        {
            return _data.StartCutscene;
        }
    }

    public FungusCutscene EndingCutscene
    {
        get
        {
            return _data.EndingCutscene;
        }
    }

    public FungusCutscene FailCutscene
    {
        get
        {
            return _data.FailCutscene;
        }
    }

    public IModifiersDefinition Modifiers
    {
        get
        {
            return _data.Modifiers;
        }
    }

    public List<LevelRequirement> Requirements
    {
        get
        {
            return _data.Requirements;
        }
    }

    public List<VipMonsterDefinition> Vips
    {
        get
        {
            return _data.Vips;
        }
    }


    /// <summary>
    /// Piece creation delegates to the factory built for the current part's layout.
    /// </summary>
    public IPiece CreateBoss(PiecePosition pos, ILogicBoard board)
    {
        return _pieceFactory.CreateBoss(pos, board);
    }

    public IPiece CreatePiece(PiecePosition pos, ILogicBoard board)
    {
        return _pieceFactory.CreatePiece(pos, board);
    }

    public IPiece CreateEmptyPiece(PiecePosition pos, ILogicBoard board)
    {
        return _pieceFactory.CreateEmptyPiece(pos, board);
    }

    /// <summary>
    /// Safe to call when nothing is active; afterwards _gameEvents is null.
    /// </summary>
    private void UnregisterGameEvents()
    {
        if (_gameEvents != null)
        {
            _gameEvents.Deactivate();
            _gameEvents = null;
        }
    }

    public bool IsTutorial
    {
        get
        {
            return _data.IsTutorial;
        }
    }

    /// <summary>
    /// A new factory wraps the current part's layout every time this runs; LevelPartData caches the
    /// layout object itself.
    /// </summary>
    private void RebuildPieceFactory()
    {
        _pieceFactory = new NewPieceFactory(_data.GetPart(_currentPart).Layout);
    }

    public ILevelEvents Events
    {
        get { return _events; }
    }
}
