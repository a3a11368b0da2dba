/*
 * Ties a set of objective conditions and rewards to a playthrough. Start subscribes to the
 * playthrough's stage events, links the caller's trigger object to the mission's event slots,
 * initialises the objectives against the run and fires Start. Finish undoes those steps and fires
 * Finish. Playthrough stage changes are re-broadcast as StageCleared before the change and
 * StageChanged after it, carrying this mission and the stage number.
 */
using UnityEngine;
using System.Collections;

public class Mission : IMission
{
    IMissionTriggers _triggers;

    ConditionsCollection _objectives = new ConditionsCollection();
    RewardsCollection _rewards = new RewardsCollection();
    MissionEvents _events = new MissionEvents();

    public Mission(string codeName, IPlaythrough playthrough, System.Collections.Generic.IEnumerable<IReward> rewards, params ICondition[] objectives)
    {
        this.CodeName = codeName;
        this.Playthrough = playthrough;

        // A null reward or objective list leaves that collection empty instead of failing.
        if (rewards != null)
            _rewards.AddRange(rewards);

        if (objectives != null)
            _objectives.AddRange(objectives);
    }

    public IMissionEvents Events
    {
        get { return _events; }
    }

    public IConditionsCollection Objectives
    {
        get { return _objectives; }
    }

    public IRewardCollection Rewards
    {
        get { return _rewards; }
    }

    public IPlaythrough Playthrough { get; private set; }

    public string CodeName { get; private set; }
    public bool Active { get; private set; }

    public void BeforeSetStage(int stage)
    {
        this._events.StageCleared.Trigger(this, stage);
    }

    public void SetStage(int stage)
    {
        this._events.StageChanged.Trigger(this, stage);
    }

    public void Start(IRun run, IMissionTriggers triggers)
    {
        // Restarting an active mission finishes it first. The old handlers are removed before new
        // ones are added, and the old triggers receive Finish.
        if (this.Active)
            this.Finish();

        this.Active = true;
        this.Playthrough.OnStageChanged.Register(this.SetStage);
        this.Playthrough.BeforeStageChanged.Register(this.BeforeSetStage);
        this._triggers = triggers;

        // The triggers are linked before Start fires, so they receive it.
        this._events.RegisterTriggers(this._triggers);
        this._objectives.Init(run);

        this._events.Start.Trigger(this);
    }

    public void Finish()
    {
        this.Active = false;
        this.Playthrough.OnStageChanged.Unregister(this.SetStage);
        this.Playthrough.BeforeStageChanged.Unregister(this.BeforeSetStage);

        this._objectives.Finish();

        // Finish fires while the triggers are still linked, so they receive it before being
        // detached.
        this._events.Finish.Trigger(this);
        this._events.UnregisterTriggers(this._triggers);
        this._triggers = null;
    }

    /// <summary>
    /// Each event has one slot, exposed as a register side (On...) for listeners and as a trigger
    /// side for the mission. RegisterTriggers and UnregisterTriggers pass another IMissionTriggers
    /// object's trigger slots to Register or Unregister on the matching slots here.
    /// </summary>
    class MissionEvents : IMissionTriggers, IMissionEvents
    {
        CEventSlot<IMission> _start = new CEventSlot<IMission>();
        CEventSlot<IMission> _finish = new CEventSlot<IMission>();
        CEventSlot<IMission, int> _stateChanged = new CEventSlot<IMission, int>();
        CEventSlot<IMission, int> _beforeStateChanged = new CEventSlot<IMission, int>();

        public IEventRegister<IMission> OnStart { get { return this._start; } }
        public IEventRegister<IMission> OnFinish { get { return this._finish; } }
        public IEventRegister<IMission, int> OnStageChanged { get { return this._stateChanged; } }
        /// <summary>
        /// OnStageCleared is backed by the before-change slot, which Mission fires from the
        /// playthrough's BeforeStageChanged.
        /// </summary>
        public IEventRegister<IMission, int> OnStageCleared { get { return this._beforeStateChanged; } }

        public IEventTrigger<IMission> Start { get { return this._start; } }
        public IEventTrigger<IMission> Finish { get { return this._finish; } }
        public IEventTrigger<IMission, int> StageChanged { get { return this._stateChanged; } }
        public IEventTrigger<IMission, int> StageCleared { get { return this._beforeStateChanged; } }

        public void RegisterTriggers(IMissionTriggers triggers)
        {
            this._stateChanged.Register(triggers.StageChanged);
            this._beforeStateChanged.Register(triggers.StageCleared);
            this._start.Register(triggers.Start);
            this._finish.Register(triggers.Finish);
        }

        public void UnregisterTriggers(IMissionTriggers triggers)
        {
            this._stateChanged.Unregister(triggers.StageChanged);
            this._beforeStateChanged.Unregister(triggers.StageCleared);
            this._start.Unregister(triggers.Start);
            this._finish.Unregister(triggers.Finish);
        }
    }
}
