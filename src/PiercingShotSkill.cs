/*
 * Aims a shot at the viking's own cell and queues a piercing shot eastward for 2 plus the damage
 * bonus. A bullseye roll adds bullseye damage, and the hunter flag adds hunter damage and extra
 * pierces. Apart from the shot, whenever the viking's OnSkillDeploy event fires, a roll with the
 * recover chance may give back one energy.
 */
using System.Collections.Generic;

public class PiercingShotSkill : BaseVikingSkill {

	int _critBonus;
	int _recoverChance;
	bool _hunter;
	IEventTrigger _onBullseye;
	IEventTrigger _onHunter;

	public PiercingShotSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int critBonus, int burnBonus, bool burn,
		IEventTrigger onBullseye, IEventTrigger onHunter) : base(viking, board, onUse)
	{
		_critBonus = critBonus;
		_recoverChance = burnBonus;
		_hunter = burn;
		_onBullseye = onBullseye;
		_onHunter = onHunter;
		// The handler is registered on the viking's own event, so Skirmish runs on every
		// OnSkillDeploy and not only when this skill is used.
		viking.Events.OnSkillDeploy.Register(Skirmish);
	}

	protected virtual int Pierces { get { return 2; } }

	int Damage { get { return 2 + DamageBonus; } }

	void Skirmish() {
		if(GameDice.Predict(_recoverChance, Viking.PassiveBonus, "Skirmisher"))
			Viking.Energy.Recover(1);
	}

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();
			l.Add(Viking.Position);
			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		// Only one position is accepted, and it must be the viking's own cell; anything else
		// cancels before any roll or event.
		if(positions.Length > 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		int damage = Damage;
		// With DamageBonus 1, the base is 3, and a bullseye makes it 3 +
		// K_SNIPER_BULLSEYE_DAMAGE_BONUS; the bullseye and hunter events fire here, before the
		// shot command is queued.
		if(GameDice.Predict(_critBonus, Viking.PassiveBonus, "Bullseye")) {
			damage += Constants.K_SNIPER_BULLSEYE_DAMAGE_BONUS;
			_onBullseye.Trigger();
		}
		if(_hunter)
			_onHunter.Trigger();

		Board.GameStack.AddCommand(Shot(damage, _hunter));

		return ESkillUseResult.USED;
	}

	protected virtual CCommand Shot(int damage, bool hunter) {
		int pierces = Pierces;
		if(hunter) {
			damage += Constants.K_SNIPER_HUNTER_DAMAGE_BONUS;
			// Hunter raises both values, so the default shot pierces 2 +
			// K_SNIPER_HUNTER_PIERCE_BONUS; an override of Pierces or Shot changes this.
			pierces += Constants.K_SNIPER_HUNTER_PIERCE_BONUS;
		}
		return Board.CommandFactory.PierceShotSequence(Viking, HitInfo.DefaultVikingHit(damage), pierces, EDirection.EAST);
	}

	public override string Name { get { return "PIERCING_SHOT_SKILL"; } }
}
