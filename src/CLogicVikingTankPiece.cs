/// <summary>
/// Tank viking logic. Upgrades set a hit chance, an energy-on-hit chance, the guardian flag and an
/// unstable splash, and choose among push, pull-and-push and lance skills. Every received hit goes
/// through the sealed RecieveHit, which may queue a splash around the tank and then rolls for one
/// energy.
/// </summary>
public class CLogicVikingTankPiece : LogicVikingPiece {
    /// <summary>
    /// Set from HasUpgrade(3, 2) in the constructor.
    /// </summary>
    bool _unstable = true;
    CEventSlot<PiecePosition> _onUnstableHit = new CEventSlot<PiecePosition>();
    CEventSlot m_onHitGuarded = new CEventSlot();
    CEventSlot _onDisciplinedBonus = new CEventSlot();

    public CLogicVikingTankPiece(PiecePosition pos, ILogicBoard board, IVikingData data) 
        : base(pos, board, data)
    {
        // 0, 20 or 40, from HasUpgrade(0, 2) and HasUpgrade(2, 2) each adding 20.
        EnergyBonusOnHitChance = CalculateEnergyBonus(data);
        // Starts at 100 and each of HasUpgrade(0, 1) and HasUpgrade(2, 1) removes 20, giving 100,
        // 80 or 60.
        HitChance = CalculateHitChance(data);
        _unstable = data.HasUpgrade(3, 2);
        IsGuardian = data.HasUpgrade(3, 1);
		Skill = GetSkill(this, board, data);
    }

    public bool IsGuardian { get; private set; }

    public IEventRegister<PiecePosition> OnUnstableHit { get { return _onUnstableHit; } }
    public IEventRegister OnHitGuarded { get { return m_onHitGuarded; } }
    public IEventRegister OnDisciplinedBonus { get { return _onDisciplinedBonus; } }

    public int EnergyBonusOnHitChance { get; protected set; }

	public IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data) {
		// HasUpgrade(1, 1) takes priority; with neither skill upgrade, the plain push skill is
		// used.
		if(data.HasUpgrade(1, 1))
			return new PullAndPushSkill(viking, board, _events.EnhancedSkillTrigger);
		if(data.HasUpgrade(1, 2))
			return new LanceStrikeSkill(viking, board, _events.ReplacementSkillTrigger);
		return new PushSkill(viking, board, _events.BasicSkillTrigger);
	}

    /// <summary>
    /// Base hit handling is not called here. The splash step runs only when unstable, while the
    /// energy roll runs on every hit.
    /// </summary>
    protected override sealed void RecieveHit(IPiece AudioSource, IHitInfo hit) {
        if(_unstable) // add unstable hit skill: every time a hero is hit it splashes for 1 damage in a area 3x3
        {
            var powerfullHit = new ActionEventCapsule(() => {
                _onUnstableHit.Trigger(Position);
            });
            // Deals 1 plus SkillDamageBonus, centred on the tank's own position; the callback
            // raises OnUnstableHit with that position.
            IHitInfo unreactableHit = HitInfo.UnreactableVikingHit(1 + SkillDamageBonus);
            var receivedHitCommand = Board.CommandFactory.CreateSquareExplosionCommand(this, Position, unreactableHit,
                powerfullHit, false);
            Board.GameStack.AddCommand(receivedHitCommand);
        }

        // A success restores one energy and raises OnDisciplinedBonus.
        if(GameDice.Predict(EnergyBonusOnHitChance, PassiveBonus, "Energy Bonus")) {
            Energy.Recover(1);
            _onDisciplinedBonus.Trigger();
        }
    }

    static int CalculateHitChance(IVikingData data) {
        int v = 100;
        if(data.HasUpgrade(0, 1))
            v -= 20;
        if(data.HasUpgrade(2, 1))
            v -= 20;

        return v;
    }

    static int CalculateEnergyBonus(IVikingData data) {
        int v = 0;
        if(data.HasUpgrade(0, 2))
            v += 20;
        if(data.HasUpgrade(2, 2))
            v += 20;

        return v;
    }

	/// <summary>
	/// Only raises OnHitGuarded and changes no state here.
	/// </summary>
	public void NotifyGuard() {
		m_onHitGuarded.Trigger();
	}
}
