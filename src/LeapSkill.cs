/*
 * Moves the viking one tile up or down by registering a movement interest with the board, dealing
 * no damage. Targets are the current tile plus any empty on-board tile directly above or below.
 */
using System.Collections.Generic;

public class LeapSkill : BaseVikingSkill {

	public LeapSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int bonusPower) : base(viking, board, onUse) {
	}

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			PiecePosition p = Viking.Position;
			l.Add(p);

			PiecePosition aimPos = new PiecePosition(p.X, p.Y + 1);
			if(Board.Contains(aimPos) && Board.GetPiece(aimPos).IsEmpty)
				l.Add(aimPos);

			aimPos = new PiecePosition(p.X, p.Y - 1);
			if(Board.Contains(aimPos) && Board.GetPiece(aimPos).IsEmpty)
				l.Add(aimPos);

			return l;
		}
	}
	public override ESkillUseResult Use(params PiecePosition[] positions) {
		List<PiecePosition> l = ValidPositions;
		PiecePosition target = null;

		for(int i = 0; i < positions.Length; i++) {
			PiecePosition p = positions[i];
			// Any position outside ValidPositions cancels the whole use, even when a valid target
			// was also given.
			if(!l.Contains(p))
				return ESkillUseResult.CANCEL;
			// The viking's own tile is accepted but ignored; only the first other tile is used, so
			// with no other tile the result is NOT_USED.
			if(target == null && !p.Equals(Viking.Position))
				target = p;
		}

		if(target != null) {
			Board.MovementManager.RegisterMovementInterest(Viking, target, null);
			return ESkillUseResult.USED;
		}


		return ESkillUseResult.NOT_USED;
	}

	public override string Name { get { return "LEAP_SKILL"; } }
}
