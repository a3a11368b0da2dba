/*
 * Game-logic model of a viking piece. It owns a trait-aware life component, an energy pool,
 * stacked attack and armor bonuses, a skill, and a hub of event slots that views subscribe to.
 * Walk either asks the board's movement manager to move along +X or, when that cell is occupied,
 * rolls attack modifiers and pushes a hit command onto the game stack. Incoming hits pass through
 * TakeDamage2, which rolls hit chance, subtracts armor and may hand the damage to an adjacent
 * guardian tank. Kills notify adjacent vikings, can heal through the vampire trait or the hat, and
 * set the after-kill attack bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LogicVikingPiece : LogicPiece, ICaster, ISelectionEventBroadcaster, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, ILogicSpellPiece, ILogicVikingPiece {
    /// <summary>
    /// Life component that lets the viking's trait cancel damage before it reaches the base
    /// LifeComponent. The trait triggers are passed in so the owning piece's event slots fire when
    /// a trait saves it.
    /// </summary>
    public class VikingLifeCapsule
    : LifeComponent {
        private IVikingData _data;

        private IEventTrigger _luckyTrigger;

        private IEventTrigger _destinedTrigger;

        /// <summary>
        /// SetData has to be called before the first TakeDamage, because TakeDamage reads _data;
        /// the LogicVikingPiece constructor does this right after base construction.
        /// </summary>
        public VikingLifeCapsule(int initialLife, int maxLife, ILogicBoard board, IPiece owner,
            IEventTrigger luckyTrigger, IEventTrigger destinedTrigger)
        : base(initialLife, maxLife, board, owner) {
            _luckyTrigger = luckyTrigger;
            _destinedTrigger = destinedTrigger;
        }

        public void SetData(IVikingData data) {
            _data = data;
        }

        /// <summary>
        /// A LUCKY viking rolls 10 on every hit, lethal or not, and a success skips all damage. A
        /// DESTINED viking rolls 50 only when the hit would leave it at zero or below. With 3 life,
        /// a 3-damage hit gives 0 and triggers the roll, while a 2-damage hit simply applies. A
        /// failed roll, or any other trait, falls through to base damage.
        /// </summary>
        public override void TakeDamage(int damage) {
            // Lucky boy
            if (_data.TraitType == ETrait.LUCKY && GameDice.Predict(10, "Lucky")) {
                _luckyTrigger.Trigger();
            } else if (_data.TraitType == ETrait.DESTINED && CurrentLife - damage <= 0) {
                if (GameDice.Predict(50, "Destination")) {
                    _destinedTrigger.Trigger();
                } else {
                    base.TakeDamage(damage);
                }
            } else {
                base.TakeDamage(damage);
            }
        }
    }

    /// <summary>
    /// Event hub for one viking. Each CEventSlot is exposed as an IEventRegister for subscribers
    /// and, where it must be fired from elsewhere, also as an IEventTrigger; both views of a name
    /// share the same slot.
    /// </summary>
    protected class VikingEvents
    : IVikingEvents {
        private class VikingTraitEvents
        : IVikingTraitEvents {
            internal CEventSlot _lucky = new CEventSlot();
            internal CEventSlot _violent = new CEventSlot();
            internal CEventSlot _vampire = new CEventSlot();
            internal CEventSlot _destined = new CEventSlot();

            public IEventRegister Lucky {
                get { return _lucky; }
            }

            public IEventRegister Violent {
                get { return _violent; }
            }

            public IEventRegister Vampire {
                get { return _vampire; }
            }

            public IEventRegister Destined {
                get { return _destined; }
            }
        }

        internal class VikingHatEvents
        : IVikingHatEvents {
            internal CEventSlot _aegirHerald = new CEventSlot();
            internal CEventSlot _ironDevil = new CEventSlot();
            internal CEventSlot _masterChef = new CEventSlot();

            public IEventRegister AegirHerald {
                get { return _aegirHerald; }
            }

            public IEventRegister IronDevil {
                get { return _ironDevil; }
            }

            public IEventRegister MasterChef {
                get { return _masterChef; }
            }
        }

        private VikingTraitEvents _traits = new VikingTraitEvents();
        internal VikingHatEvents _hats = new VikingHatEvents();

        /// <summary>
        /// Slots are internal so LogicVikingPiece can trigger them directly; outside code sees only
        /// the register and trigger properties.
        /// </summary>
        internal CEventSlot _beforeAttackPowerAcquire = new CEventSlot();
        internal CEventSlot _afterAttackPowerAcquire = new CEventSlot();
        internal CEventSlot m_onAttack = new CEventSlot();
        internal CEventSlot m_onLevelFinished = new CEventSlot();
        internal CEventSlot m_onPotionUsed = new CEventSlot();
        internal CEventSlot _onHealthHeal = new CEventSlot();
        internal CEventSlot _onManaRecharge = new CEventSlot();
        internal CEventSlot m_onHitEscape = new CEventSlot();
        internal CEventSlot m_onSkillDeploy = new CEventSlot();
        internal CEventSlot m_onSkillModeStart = new CEventSlot();
        internal CEventSlot m_onSkillModeStop = new CEventSlot();
        internal CEventSlot m_onWalkStart = new CEventSlot();
        internal CEventSlot m_onWalkStop = new CEventSlot();
        internal CEventSlot m_onWalkStep = new CEventSlot();
        internal CEventSlot m_onCriticalHit = new CEventSlot();
        internal CEventSlot m_onTouch = new CEventSlot();
        internal CEventSlot m_onOutOfManaWarning = new CEventSlot();
        internal CEventSlot _beforeLevelFinished = new CEventSlot();
        internal CEventSlot _onBasicSkillUsed = new CEventSlot();
        internal CEventSlot _onEnhancedSkillUsed = new CEventSlot();
        internal CEventSlot _onReplacementSkillUsed = new CEventSlot();

        public IVikingTraitEvents Traits {
            get { return _traits; }
        }

        public IVikingHatEvents Hats {
            get { return _hats; }
        }

        public IEventTrigger BasicSkillTrigger {
            get { return _onBasicSkillUsed; }
        }

        public IEventTrigger EnhancedSkillTrigger {
            get { return _onEnhancedSkillUsed; }
        }

        public IEventTrigger ReplacementSkillTrigger {
            get { return _onReplacementSkillUsed; }
        }

        public IEventRegister OnBasicSkillUsed {
            get { return _onBasicSkillUsed; }
        }

        public IEventRegister OnEnhancedSkillUsed {
            get { return _onEnhancedSkillUsed; }
        }

        public IEventRegister OnReplacementSkillUsed {
            get { return _onReplacementSkillUsed; }
        }

        public IEventRegister BeforeAttackPowerAcquire {
            get { return _beforeAttackPowerAcquire; }
        }

        public IEventRegister AfterAttackPowerAcquire {
            get { return _afterAttackPowerAcquire; }
        }

        public IEventRegister OnTouch {
            get { return m_onTouch; }
        }

        public IEventRegister OnOutOfManaWarning {
            get { return m_onOutOfManaWarning; }
        }

        public IEventRegister OnAttack {
            get { return m_onAttack; }
        }

        public IEventRegister OnLevelFinished {
            get { return m_onLevelFinished; }
        }

        public IEventRegister OnPotionUsed {
            get { return m_onPotionUsed; }
        }

        public IEventRegister OnLifeHeal {
            get { return _onHealthHeal; }
        }

        public IEventRegister OnHitEscape {
            get { return m_onHitEscape; }
        }

        public IEventRegister OnEnergyReacharged {
            get { return _onManaRecharge; }
        }

        public IEventRegister OnSkillDeploy {
            get { return m_onSkillDeploy; }
        }

        public IEventRegister OnSkillModeStart {
            get { return m_onSkillModeStart; }
        }

        public IEventRegister OnSkillModeStop {
            get { return m_onSkillModeStop; }
        }

        public IEventRegister OnWalkStart {
            get { return m_onWalkStart; }
        }

        public IEventRegister OnWalkStop {
            get { return m_onWalkStop; }
        }

        public IEventRegister OnWalkStep {
            get { return m_onWalkStep; }
        }

        public IEventRegister OnCriticalHit {
            get { return m_onCriticalHit; }
        }

        public IEventRegister BeforeLevelFinished {
            get { return _beforeLevelFinished; }
        }

        /// <summary>
        /// These triggers fire the same slots that subscribers reach through Traits and Hats. The
        /// lucky and destined triggers are handed to VikingLifeCapsule.
        /// </summary>
        public IEventTrigger LuckyTrait {
            get { return _traits._lucky; }
        }

        public IEventTrigger ViolentTrait {
            get { return _traits._violent; }
        }

        public IEventTrigger VampireTrait {
            get { return _traits._vampire; }
        }

        public IEventTrigger DestinedTrait {
            get { return _traits._destined; }
        }

        public IEventTrigger AegirHat {
            get { return _hats._aegirHerald; }
        }

        public IEventTrigger IronDevil {
            get { return _hats._ironDevil; }
        }

        public IEventTrigger MasterChef {
            get { return _hats._masterChef; }
        }
    }

    /// <summary>
    /// Field initializers run before the base constructor, so _events already exists even if
    /// BuildLifeComponent is called during base construction.
    /// </summary>
    protected VikingEvents _events = new VikingEvents();

    public IVikingEvents Events {
        get {
            return _events;
        }
    }

    /// <summary>
    /// Apply adds its power to the permanent attack bonus and Remove subtracts the same amount, so
    /// an Apply/Remove pair leaves the bonus unchanged. CanAcumulate is false for this status.
    /// </summary>
    public class BerzerkStatus : BaseStatus<LogicVikingPiece> {
        private int _power;

        public BerzerkStatus(int power) {
            _power = power;
        }

        public override bool CanAcumulate {
            get { return false; }
        }

        public override bool Apply(LogicVikingPiece piece) {
            piece._attackPermanentBonus += _power;
            return true;
        }

        public override void Remove(LogicVikingPiece piece) {
            piece._attackPermanentBonus -= _power;
        }
    }

    /// <summary>
    /// Uses the same Apply/Remove arithmetic as BerzerkStatus, but CanAcumulate keeps the base
    /// class value.
    /// </summary>
    public class EnhancedWeaponStatus : BaseStatus<LogicVikingPiece> {
        private int _power;

        public EnhancedWeaponStatus(int power) {
            _power = power;
        }

        public override bool Apply(LogicVikingPiece piece) {
            piece._attackPermanentBonus += _power;
            return true;
        }

        public override void Remove(LogicVikingPiece piece) {
            piece._attackPermanentBonus -= _power;
        }
    }

    private EnergyComponent _energyComponent;

    private ReverseSemaphore _ignoreDamage = new ReverseSemaphore();
    private bool m_walking;

    /// <summary>
    /// All attack bonuses feed CurrentAttackPower. The permanent one changes through statuses and
    /// GivePermanentAttackBonus, while the next-attack and ragnarok bonuses are cleared after each
    /// attack on a monster. The armor bonus is subtracted from every hit that lands.
    /// </summary>
    private int _attackPermanentBonus = 0;
    private int _nextAttackBonus = 0;
    private int _armorPermanentBonus = 0;
    private int _ragnarokBouns = 0;

    /// <summary>
    /// Zero when HatManager returns no hat for this viking.
    /// </summary>
    public int SkillDamageBonus {
        get {
            Hat h = HatManager.GetHat(VikingData);
            return h != null ? h.SkillDamageBonus : 0;
        }
    }

    public void GivePermanentAttackBonus(int bonus) {
        _attackPermanentBonus += bonus;
    }

    public void GiveNextAttackBonus(int bonus) {
        _nextAttackBonus += bonus;
    }

    public void GivePermanentArmorBonus(int bonus) {
        _armorPermanentBonus += bonus;
    }

    /// <summary>
    /// Extra value passed to the hit-chance and critical rolls. Example: a GIFTED viking whose hat
    /// has SkillTriggerBonus 3 gets 10 + 3 = 13. A viking has a single trait, so the TALENTED and
    /// GIFTED bonuses never add together.
    /// </summary>
    public int PassiveBonus {
        get {
            int bonus = 0;
            if (VikingData.TraitType == ETrait.TALENTED) {
                bonus += 5;
            }

            if (VikingData.TraitType == ETrait.GIFTED) {
                bonus += 10;
            }

            Hat h = HatManager.GetHat(VikingData);
            bonus += h.SkillTriggerBonus;

            return bonus;
        }
    }

    public virtual int CriticalAttackBonus {
        get {
            return 2;
        }
    }

    public int AttackPower { get; private set; }

    /// <summary>
    /// Example: AttackPower 4, permanent bonus 1, next-attack bonus 2 and ragnarok bonus 0 give 7.
    /// </summary>
    public int CurrentAttackPower {
        get {
            return AttackPower + _attackPermanentBonus + _nextAttackBonus + _ragnarokBouns;
        }
    }

    /// <summary>
    /// Largest amount Walk's rolls can add on top of CurrentAttackPower. It combines the hat's
    /// Aegir damage, the critical bonus when critical hits are possible, and 2 for VIOLENT.
    /// </summary>
    public int MaxAttackBonus {
        get {
            Hat h = HatManager.GetHat(VikingData);
            int bonus = h.AegirDamage;
            if (CriticalChance > 0) {
                bonus += CriticalAttackBonus;
            }

            if (VikingData.TraitType == ETrait.VIOLENT) {
                bonus += 2;
            }

            return bonus;
        }
    }

    /// <summary>
    /// The constructor sets a null skill, HitChance 100 and CriticalChance 0; subclasses may
    /// replace them through the protected setters.
    /// </summary>
    protected IVikingSkill Skill { get; set; }
    public int HitChance { get; protected set; }
    public int CriticalChance { get; protected set; }

    public IVikingData VikingData { get; private set; }

    /// <summary>
    /// Returns the first adjacent guardian tank in Adjacency order, or null. A viking that is
    /// itself a guardian tank always gets null, so a guardian never passes damage on to another
    /// guardian.
    /// </summary>
    private CLogicVikingTankPiece FindGuardian() {
        if (this is CLogicVikingTankPiece && ((CLogicVikingTankPiece)this).IsGuardian) {
            return null;
        }

        List<CLogicVikingTankPiece> adjacents = Adjacents<CLogicVikingTankPiece>();
        for (int i = 0; i < adjacents.Count; i++) {
            CLogicVikingTankPiece viking = adjacents[i];
            if (viking.IsGuardian) {
                return viking;
            }
        }

        return null;
    }

    /// <summary>
    /// Registered on OnHitTaken. It does nothing when there is no aggressor or the hat's counter
    /// damage is zero or less. Otherwise it fires the iron devil hat event and hits the aggressor
    /// for the hat's counter damage, with no source piece.
    /// </summary>
    private void CounterHit(IPiece agressor) {
        if (agressor == null) {
            return;
        }

        Hat h = HatManager.GetHat(VikingData);
        if (h.CounterHitDamage <= 0) {
            return;
        }

        _events._hats._ironDevil.Trigger();
        agressor.Hit(null, HitInfo.UnreactableVikingHit(h.CounterHitDamage));
    }

    /// <summary>
    /// Max life, max energy and attack power all come from data. The cast to VikingLifeCapsule
    /// below relies on _lifeComponent coming from the BuildLifeComponent override.
    /// </summary>
    public LogicVikingPiece(PiecePosition pos, ILogicBoard board, IVikingData data)
    : base(pos, board, data.CalculateMaxLife()) {
        Skill = new NullVikingSkill();
        HitChance = 100;
        CriticalChance = 0;
        _energyComponent = new EnergyComponent(data.CalculateMaxEnergy());
        _energyComponent.OnRecover.Register(OnManaRecharge);
        _lifeComponent.OnHeal.Register(OnHealthHeal);
        AttackPower = data.CalculateAttackPower();
        VikingData = data;
        ((VikingLifeCapsule)_lifeComponent).SetData(data);

        OnHitTaken.Register(CounterHit);
    }

    /// <summary>
    /// Builds the trait-aware life component and wires the lucky and destined triggers into it. The
    /// owner is this piece, whatever owner argument is passed in.
    /// </summary>
    protected override ILife BuildLifeComponent(int initialLife, int maxLife, ILogicBoard board, IPiece owner) {
        return new VikingLifeCapsule(
            initialLife, maxLife,
            board, this,
            _events.LuckyTrait, _events.DestinedTrait
        );
    }

    /// <summary>
    /// Both handlers ignore the amount and only forward to the matching event slot.
    /// </summary>
    private void OnManaRecharge(int value) {
        Debug.Log("OnManaRecharge");
        _events._onManaRecharge.Trigger();
    }

    private void OnHealthHeal(int value) {
        Debug.Log("OnHealthHeal");
        _events._onHealthHeal.Trigger();
    }

    public IReverseSemaphore IgnoreDamage {
        get { return _ignoreDamage; }
    }

    /// <summary>
    /// Returns a new list of the four orthogonal neighbours in the order +X, +Y, -X, -Y. This order
    /// decides which guardian FindGuardian picks when several are adjacent.
    /// </summary>
    private List<PiecePosition> Adjacency {
        get {
            PiecePosition pos = Position;
            int x = pos.X;
            int y = pos.Y;

            return new List<PiecePosition>{
         new PiecePosition(x+1,y),
         new PiecePosition(x,y+1),
         new PiecePosition(x-1,y),
         new PiecePosition(x,y-1)
        };
        }
    }

    /// <summary>
    /// Keeps only neighbours whose runtime type is T, in Adjacency order; the result may be empty.
    /// </summary>
    private List<T> Adjacents<T>() where T : LogicPiece {
        List<PiecePosition> adjacency = Adjacency;
        List<T> list = new List<T>();

        for (int i = 0; i < adjacency.Count; i++) {
            PiecePosition pos = adjacency[i];
            var piece = Board.GetPiece(pos);

            if (piece is T) {
                list.Add((T)piece);
            }
        }

        return list;
    }

    /// <summary>
    /// Hook for subclasses, called on each adjacent viking when this one kills; it does nothing
    /// here.
    /// </summary>
    public virtual void NotifyAdjacentVikingKill(LogicVikingPiece viking, PiecePosition pos) {
    }

    /// <summary>
    /// Runs after this viking kills. Adjacent vikings are told first, then a VAMPIRE rolls 10 to
    /// heal itself by 1, and then the hat's party-heal chance is rolled.
    /// </summary>
    public virtual void NotifyKill(PiecePosition pos) {
        var list = Adjacents<LogicVikingPiece>();
        for (int i = 0; i < list.Count; i++) {
            LogicVikingPiece viking = list[i];
            viking.NotifyAdjacentVikingKill(this, pos);
        }

        if (VikingData.TraitType == ETrait.VAMPIRE && GameDice.Predict(10, "Vampire")) {
            _events.VampireTrait.Trigger();
            Life.Heal(1);
        }

        Hat h = HatManager.GetHat(VikingData);
        if (GameDice.Predict(h.PartyHealChanceOnKill, "Master Chef")) {
            _events.MasterChef.Trigger();
            // Heals every other viking on the board by 1, skipping this viking.
            foreach (IPiece piece in Board) {
                if (piece.IsViking && this != piece) {
                    ((LogicVikingPiece)piece).Life.Heal(1);
                }
            }
        }

        // Keeps the larger of the unspent bonus and the hat's after-kill bonus, so kills do not
        // stack: a 2 followed by another 2 stays 2.
        _ragnarokBouns = Mathf.Max(_ragnarokBouns, h.AttackBonusAfterKill);
    }

    /// <summary>
    /// Returns the damage actually accounted for. Example: intensity 3 with armor 1 leaves 2. That
    /// 2 goes to this viking's life, or to an adjacent guardian as a monster hit, in which case the
    /// guardian's result sets the return value. Armor of 3 or more leaves 0 and applies nothing.
    /// </summary>
    protected override int TakeDamage2(IPiece source, IHitInfo hit) {
        int damage = hit.Intensity;

        if (GameDice.Predict(HitChance, PassiveBonus, "HitChance")) {
            // Impact
            var guardian = FindGuardian();

            // Armor power
            damage -= _armorPermanentBonus;

            if (damage > 0) {
                if (guardian == null) {
                    Life.TakeDamage(damage);
                    return damage;
                } else {
                    // The guardian receives damage that is already reduced by this viking's armor.
                    guardian.NotifyGuard();
                    var result = guardian.Hit(source, HitInfo.DefaultMonsterHit(damage));
                    return result.AccountedHitPower;
                }
            }
        } else {
            // A failed hit-chance roll fires the hit-escape event and reports 0 damage.
            _events.m_onHitEscape.Trigger();
        }

        return 0;
    }

    /// <summary>
    /// Fires the walk-start event only when the viking is not already walking, and the step event
    /// on every call.
    /// </summary>
    public void TriggerWalk() {
        StartWalking();
    }

    /// <summary>
    /// Mana and life potions fire the same potion-used slot.
    /// </summary>
    public void TriggerOnManaPotionUsed() {
        _events.m_onPotionUsed.Trigger();
    }

    public void TriggerOnLifePotionUsed() {
        _events.m_onPotionUsed.Trigger();
    }

    public void TriggerOnLevelFinished() {
        _events.m_onLevelFinished.Trigger();
    }

    public void TriggerBeforeLevelFinished() {
        _events._beforeLevelFinished.Trigger();
    }

    public void TriggerOnTouch() {
        _events.m_onTouch.Trigger();
    }

    public void TriggerOutOfManaWarning() {
        _events.m_onOutOfManaWarning.Trigger();
    }

    /// <summary>
    /// Each call either moves or attacks once, always toward +X. Zero or negative steps end the
    /// walk. An empty target cell registers a walk desire for the remaining steps with the movement
    /// manager; an occupied cell ends any walk and queues a hit.
    /// </summary>
    public void Walk(int steps) {
        if (steps <= 0) {
            StopWalk();
            return;
        }

        PiecePosition targetPos = new PiecePosition(Position.X + 1, Position.Y);
        var piece = Board.GetPiece(targetPos);

        if (piece.IsEmpty) {
            Board.MovementManager.RegisterVikingWalkDesire(this, targetPos, steps);
        } else {
            if (m_walking) {
                StopWalk();
            }

            _events._beforeAttackPowerAcquire.Trigger();
            // Non-monster targets are hit with the bare AttackPower, and pending bonuses are kept
            // for the next monster attack.
            int power = AttackPower;

            List<IEventTrigger> triggers = new List<IEventTrigger> { _events.m_onAttack };
            if (piece.IsMonster) {
                power = CurrentAttackPower;

                if (VikingData.TraitType == ETrait.VIOLENT && GameDice.Predict(10, "Violent")) {
                    _events.ViolentTrait.Trigger();
                    power += 2;
                }

                // Example: CurrentAttackPower 5 and a successful critical roll give 7 and add the
                // critical-hit event to the triggers sent with the hit.
                if (GameDice.Predict(CriticalChance, PassiveBonus, "Critical")) {
                    power += CriticalAttackBonus;
                    triggers.Add(_events.m_onCriticalHit);
                }

                Hat h = HatManager.GetHat(VikingData);
                if (GameDice.Predict(h.AegirChance, "Aegir")) {
                    power += h.AegirDamage;
                    triggers.Add(_events._hats._aegirHerald);
                }

                // The one-shot bonuses are spent here, after they were read into power.
                _nextAttackBonus = 0;
                _ragnarokBouns = 0;
                _events._afterAttackPowerAcquire.Trigger();
            }

            // The collected triggers are passed along with the hit command instead of being fired
            // here.
            Board.GameStack.AddCommand(
                Board.CommandFactory.CreateHitCommand(
                    this, targetPos,
                    HitInfo.DefaultVikingHit(power),
                    -1,
                    new EventTriggerFilter<IHitResult>(new EventTriggerList(triggers))
                )
            );
        }
    }

    private void StartWalking() {
        if (!m_walking) {
            _events.m_onWalkStart.Trigger();
        }

        _events.m_onWalkStep.Trigger();
        m_walking = true;
    }

    private void StartCasting() {
        _events.m_onSkillModeStart.Trigger();
    }

    private void StopCasting() {
        _events.m_onSkillModeStop.Trigger();
    }

    /// <summary>
    /// Clearing the flag makes the next StartWalking fire the walk-start event again.
    /// </summary>
    private void StopWalk() {
        m_walking = false;
        _events.m_onWalkStop.Trigger();
    }

    public sealed override bool IsViking {
        get {
            return true;
        }
    }

    public ILife Life {
        get {
            return _lifeComponent;
        }
    }

    // Caster
    public EnergyComponent Energy {
        get {
            return _energyComponent;
        }
    }

    /// <summary>
    /// Selection puts the board into cast mode for this caster before firing skill-mode start;
    /// unselection only fires skill-mode stop.
    /// </summary>
    public void OnSelection() {
        CLogicBoard.EventBroadcaster.TriggerCastMode(this);
        StartCasting();
    }

    public void OnUnselection() {
        StopCasting();
    }

    public List<PiecePosition> ValidPositions {
        get {
            return Skill.ValidPositions;
        }
    }

    public List<PiecePosition> SecondValidPositions {
        get {
            return Skill.SecondValidPositions;
        }
    }

    public string SkillName {
        get {
            return Skill.Name;
        }
    }

    /// <summary>
    /// With no energy, returns true without trying the skill. Only USED consumes energy and fires
    /// the deploy event; USED and CANCEL return true, and any other result returns false.
    /// </summary>
    public bool Use(params PiecePosition[] positions) {
        if (Energy.Current <= 0) {
            return true;
        }

        var result = Skill.TryUse(positions);
        switch (result) {
            case ESkillUseResult.USED: {
                    Energy.Consume();
                    _events.m_onSkillDeploy.Trigger();
                    return true;
                }
            case ESkillUseResult.CANCEL: {
                    return true;
                }
            default: {
                    return false;
                }
        }
    }

    public void RemoveFocus() {
        Skill.RemoveFocus();
    }

    public override string ToString() {
        return string.Format("[{0}:{1}]", GetType(), VikingData);
    }

    /// <summary>
    /// Placeholder skill set by the constructor. Every use returns CANCEL, so Use returns true
    /// without consuming energy, and both position lists are new empty lists on each read.
    /// </summary>
    class NullVikingSkill
    : IVikingSkill {
        CEventSlot _onUse = new CEventSlot();

        ESkillUseResult IVikingSkill.TryUse(params PiecePosition[] positions) {
            return ESkillUseResult.CANCEL;
        }

        List<PiecePosition> IVikingSkill.ValidPositions {
            get { return new List<PiecePosition>(); }
        }

        List<PiecePosition> IVikingSkill.SecondValidPositions {
            get { return new List<PiecePosition>(); }
        }

        string IVikingSkill.Name {
            get { return "Null"; }
        }

        void IVikingSkill.RemoveFocus() {
        }

        public IEventRegister OnUse {
            get { return _onUse; }
        }
    }
}
