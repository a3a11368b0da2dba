/*
 * Works in one step on any trap piece on the board. It queues a permanent attack bonus status
 * equal to the damage bonus and a hit of 1 on that trap, then fires the target event with its
 * cell.
 */
using System.Collections.Generic;

public class TrapperSkill : BaseVikingSkill {

	IEventTrigger<PiecePosition> _onTargetHit;

	public TrapperSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse) {
		_onTargetHit = onTargetHit;
	}

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				// Board.Contains is checked too, so a trap whose position is off the board is left
				// out.
				if(piece.IsTrap && Board.Contains(piece.Position))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		// Exactly one listed position is needed; more or fewer cancel with nothing queued.
		if(positions.Length != 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		// Springs the trap: the hit breaks it and it fires, with the skill's bonus on its damage.
		PiecePosition target = positions[0];
		IPiece trap = Board.GetPiece(target);
		// Unlike TrapMasterSkill, the trap need not be directional and keeps its direction.
		Board.GameStack.AddCommand(Board.CommandFactory.CreateAddStatusCommand(Viking, trap, new TrapAttackBonusStatus(DamageBonus), DurationFactory.Forever));
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, HitInfo.DefaultVikingHit(1), -1));
		_onTargetHit.Trigger(target);

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "TRAPPER_SKILL"; } }
}
