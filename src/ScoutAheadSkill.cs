using System.Collections.Generic;

public class ScoutAheadSkill : BaseVikingSkill {

	public ScoutAheadSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			PiecePosition p = Viking.Position;
			l.Add(p);

			// Any free cell ahead on the viking's lane, slipping past what stands between.
			for(int x = p.X + 1; x < Board.Columns; x++) {
				PiecePosition aimPos = new PiecePosition(x, p.Y);
				if(Board.Contains(aimPos) && Board.GetPiece(aimPos).IsEmpty)
					l.Add(aimPos);
			}

			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		List<PiecePosition> l = ValidPositions;
		PiecePosition target = null;

		for(int i = 0; i < positions.Length; i++) {
			PiecePosition p = positions[i];
			if(!l.Contains(p))
				return ESkillUseResult.CANCEL;
			if(target == null && !p.Equals(Viking.Position))
				target = p;
		}

		if(target != null) {
			Board.MovementManager.RegisterMovementInterest(Viking, target, null);
			return ESkillUseResult.USED;
		}

		return ESkillUseResult.NOT_USED;
	}

	public override string Name { get { return "SCOUT_AHEAD_SKILL"; } }
}
