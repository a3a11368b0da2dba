/*
 * Any viking on the board can be given a shield status; the electrical enhancement adds an
 * electric status with shock power 1 plus the damage bonus. Each status uses a duration counted on
 * the hero's OnHitTaken with a count of 1. Use queues these as status commands, plus a heal for
 * the biological enhancement. DirectUse adds the statuses to the hero at once.
 */
using System.Collections.Generic;

public class ShieldSkill : BaseVikingSkill {

	LogicVikingMechanicPiece.EEnhance _enhance;

	public ShieldSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse,
		LogicVikingMechanicPiece.EEnhance enhance) : base(viking, board, onUse)
	{
		_enhance = enhance;
	}

	int ShockPower { get { return 1 + DamageBonus; } }

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			// Any piece reporting IsViking qualifies, and nothing checks its distance from the
			// caster.
			foreach(IPiece piece in Board) {
				if(piece.IsViking)
					l.Add(piece.Position);
			}

			return l;
		}
	}

	// The shield takes the next hit; an electrical one also shocks whoever hits.
	List<IPieceStatus> Statuses {
		get {
			// The list is built anew on each read, so every use gets fresh status objects, never
			// ones shared between heroes.
			List<IPieceStatus> l = new List<IPieceStatus>();
			l.Add(new LogicPiece.ShieldStatus());
			if(_enhance == LogicVikingMechanicPiece.EEnhance.ELETRICAL)
				l.Add(new LogicPiece.ElectricStatus(ShockPower));
			return l;
		}
	}

	/// <summary>
	/// Adds the statuses straight to the hero instead of through the game stack, with no position
	/// check and no biological heal.
	/// </summary>
	public void DirectUse(LogicVikingPiece hero) {
		foreach(IPieceStatus status in Statuses)
			hero.AddStatus(status, new CountTickTriggerDuration(Board, hero.OnHitTaken, 1));
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		if(positions.Length != 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		// A piece may report IsViking and still not be a LogicVikingPiece; the cast then gives
		// null and the use cancels.
		LogicVikingPiece hero = Board.GetPiece(positions[0]) as LogicVikingPiece;
		if(hero == null)
			return ESkillUseResult.CANCEL;

		foreach(IPieceStatus status in Statuses)
			Board.GameStack.AddCommand(Board.CommandFactory.CreateAddStatusCommand(Viking, hero, status, new CountTickTriggerDuration(Board, hero.OnHitTaken, 1)));

		if(_enhance == LogicVikingMechanicPiece.EEnhance.BIOLOGICAL)
			Board.GameStack.AddCommand(Board.CommandFactory.CreateHealCommand(Viking, hero, Constants.K_MECHANIC_BIOLOGICAL_LIFE_HEAL));

		return ESkillUseResult.USED;
	}

	/// <summary>
	/// The name follows the enum value, for example ELETRICAL_SHIELD_SKILL.
	/// </summary>
	public override string Name { get { return _enhance + "_SHIELD_SKILL"; } }
}
