using System.Collections.Generic;

public class EnhancedPiercingShotSkill : BaseVikingSkill {

	int _critBonus;
	int _recoverChance;
	bool _hunter;
	IEventTrigger _onBullseye;
	IEventTrigger _onHunter;

	public EnhancedPiercingShotSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int critBonus, int burnBonus, bool burn,
		IEventTrigger onBullseye, IEventTrigger onHunter) : base(viking, board, onUse)
	{
		_critBonus = critBonus;
		_recoverChance = burnBonus;
		_hunter = burn;
		_onBullseye = onBullseye;
		_onHunter = onHunter;
		viking.Events.OnSkillDeploy.Register(Skirmish);
	}

	int Pierces { get { return 3; } }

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
		if(positions.Length > 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		int damage = Damage;
		int pierces = Pierces;
		if(GameDice.Predict(_critBonus, Viking.PassiveBonus, "Bullseye")) {
			damage += Constants.K_SNIPER_BULLSEYE_DAMAGE_BONUS;
			_onBullseye.Trigger();
		}
		if(_hunter) {
			damage += Constants.K_SNIPER_HUNTER_DAMAGE_BONUS;
			pierces += Constants.K_SNIPER_HUNTER_PIERCE_BONUS;
			_onHunter.Trigger();
		}

		Board.GameStack.AddCommand(Board.CommandFactory.PierceShotSequence(Viking, HitInfo.DefaultVikingHit(damage), pierces, EDirection.EAST));

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "ENHANCED_PIERCING_SHOT_SKILL"; } }
}
