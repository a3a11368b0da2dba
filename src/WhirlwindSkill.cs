/*
 * Self-centred skill whose only valid position is the viking's own tile; Use queues a single
 * square explosion there.
 */
using System.Collections.Generic;

public class WhirlwindSkill : BaseVikingSkill {

	public WhirlwindSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int bonusPower) : base(viking, board, onUse) {
		// Damage is 3 plus bonusPower plus the hat DamageBonus, e.g. 3 + 1 + 0 = 4.
		BaseDamage = 3 + bonusPower;
	}

	int BaseDamage { get; set; }

	int Damage { get { return BaseDamage + DamageBonus; } }

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions { get { 
			List<PiecePosition> l = new List<PiecePosition>();

			PiecePosition p = Viking.Position;
			l.Add(p);

			return l;
		} }

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		// More than one position, or one that isn't the viking's tile, cancels the skill.
		if(positions.Length > 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;
		
		PiecePosition p = Viking.Position;

		// Centred on the caster with no callback, and with true as the last argument, unlike the
		// shooter blast.
		Board.GameStack.AddCommand(Board.CommandFactory.CreateSquareExplosionCommand(Viking, p, HitInfo.DefaultVikingHit(Damage), null, true));

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "WHIRLWIND_SKILL"; } }
}
