/// <summary>
/// Shooter viking logic. Upgrades set the passive chances for kills and skill use, and choose one
/// of three mortar skills whose hit events are exposed through the slots below. Each kill runs
/// three independent chance checks (reload, chieftain command, blast), so one kill can set off all
/// three. Every skill deploy raised on the viking's events may also restore one energy.
/// </summary>
public class CLogicVikingShooterPiece : LogicVikingPiece, ICaster {
    CEventSlot _chieftanPassive = new CEventSlot();
	CEventSlot _reloadPassive = new CEventSlot();
	CEventSlot _warlordPassive = new CEventSlot();
	CEventSlot<PiecePosition> _onMortarTargetHit = new CEventSlot<PiecePosition>();
	CEventSlot<PiecePosition> _onEnhancedMortarTargetHit = new CEventSlot<PiecePosition>();
	CEventSlot<PiecePosition> _onMortarRiccochetLeft = new CEventSlot<PiecePosition>();
	CEventSlot<PiecePosition> _onMortarRiccochetRight = new CEventSlot<PiecePosition>();
	CEventSlot<PiecePosition> _onMortarRiccochetUp = new CEventSlot<PiecePosition>();
	CEventSlot<PiecePosition> _onMortarRiccochetDown = new CEventSlot<PiecePosition>();
    CEventSlot<PiecePosition> _onMonsterExplosion = new CEventSlot<PiecePosition>();
	int ReloadOnKillChance { get; set; }
	int ChieftanPartyEnergyOnKillChance { get; set; }
	int EnergyBonusOnSkill { get; set; }
	int BlastChance { get; set; }

    public CLogicVikingShooterPiece(PiecePosition pos, ILogicBoard board, IVikingData data) 
        : base(pos, board, data)
    {

		// HasUpgrade(0, 1) and HasUpgrade(2, 1) each add 12, so the reload chance is 0, 12 or 24.
		if (data.HasUpgrade(0, 1))
			ReloadOnKillChance += 12;
		if (data.HasUpgrade(2, 1))
			ReloadOnKillChance += 12;

		if (data.HasUpgrade(3, 1))
			EnergyBonusOnSkill = 15;
		if (data.HasUpgrade(3, 2))
			ChieftanPartyEnergyOnKillChance += 12;

		// Same pattern for the blast chance, which is 0, 20 or 40.
		if (data.HasUpgrade(0, 2))
			BlastChance += 20;
		if (data.HasUpgrade(2, 2))
			BlastChance += 20;

		// The skill is built after the chances are set; GetSkill reads only the upgrades and the
		// event slots.
		Skill = GetSkill(this, board, data);

		// OnSkillUsed runs on every OnSkillDeploy raised by this viking's events.
		Events.OnSkillDeploy.Register(OnSkillUsed);
    }

    public IEventRegister OnChieftanPassive { get { return _chieftanPassive; } }
    public IEventRegister OnReloadPassive { get { return _reloadPassive; } }
	public IEventRegister OnWarlordPassive { get { return _warlordPassive; } }

	public IEventRegister<PiecePosition> OnMonsterExplosion { get {return _onMonsterExplosion; } } 
    public IEventRegister<PiecePosition> OnMortarTargetHit { get { return _onMortarTargetHit; } }
	public IEventRegister<PiecePosition> OnEnhancedMortarTargetHit { get { return _onEnhancedMortarTargetHit; } }
	public IEventRegister<PiecePosition> OnMortarRiccochetLeft { get { return _onMortarRiccochetLeft; } }
	public IEventRegister<PiecePosition> OnMortarRiccochetRight { get { return _onMortarRiccochetRight; } }
	public IEventRegister<PiecePosition> OnMortarRiccochetUp { get { return _onMortarRiccochetUp; } }
	public IEventRegister<PiecePosition> OnMortarRiccochetDown { get { return _onMortarRiccochetDown; } }
	/// <summary>
	/// True only when GetSkill chose the ricochet skill, which needs HasUpgrade(1, 2) without
	/// HasUpgrade(1, 1).
	/// </summary>
	public bool HasRiccochet { get { return Skill is RicochetMotarSkill; } }

    public void OnSkillUsed() {
		if (GameDice.Predict(EnergyBonusOnSkill, PassiveBonus, "EnergyBonusOnSkill")) {
			Energy.Recover(1);
			_warlordPassive.Trigger();
		}
	}

	public IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data) {
		// HasUpgrade(1, 1) is checked first, so it wins when both skill upgrades are present; with
		// neither, the basic mortar is built.
		if(data.HasUpgrade(1, 1))
			return new EnhancedMotarSkill(viking, board, _events.EnhancedSkillTrigger, _onEnhancedMortarTargetHit);
		if(data.HasUpgrade(1, 2))
			return new RicochetMotarSkill(viking, board, _events.ReplacementSkillTrigger,
				_onMortarRiccochetLeft,
				_onMortarRiccochetRight,
				_onMortarRiccochetUp,
				_onMortarRiccochetDown);
		return new MotarSkill(viking, board, _events.BasicSkillTrigger, _onMortarTargetHit);
	}

	public override void NotifyKill(PiecePosition pos) {
		// Base kill handling runs before any of the passive rolls.
		base.NotifyKill(pos);
        
		// Check for Reload Chance.
		if (GameDice.Predict(ReloadOnKillChance, PassiveBonus, "ReloadOnKillChance")) {
			Energy.Recover(1);
			_reloadPassive.Trigger();
		}

		// Check for Chieftan Chance
		if (GameDice.Predict(ChieftanPartyEnergyOnKillChance, PassiveBonus, "ChieftanOnKill")) {
			// The chieftain command is activated at once, not pushed on the game stack like the
			// blast.
			Board.CommandFactory.CreateChieftanCommand(this).Activate();
			_chieftanPassive.Trigger();
		}

		// Check for Blast
		if (GameDice.Predict(BlastChance, PassiveBonus, "BlastEnemy")) {
			// Nota: Não usar BasicHit por causa do reposition (aí o monstro ficaria de lado ao invez de empurrado pra tras)
			var cmd = Board.CommandFactory.CreateSquareExplosionCommand(this, pos,
				HitInfo.DefaultVikingHit(1 + SkillDamageBonus),
				new ActionEventCapsule(()=> { _onMonsterExplosion.Trigger(pos); } ), 
                false);
			// The explosion is centred on the killed position and deals 1 plus SkillDamageBonus.
			// Its callback raises OnMonsterExplosion with that same position, so listeners learn
			// where the enemy died.
			Board.GameStack.AddCommand(cmd);
		}
	}

}
