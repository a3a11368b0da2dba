using System.Collections.Generic;

public class LanceStrikeSkill : BaseVikingSkill {

	public LanceStrikeSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	int Damage { get { return Constants.K_TANK_LANCE_STRIKE_HIT + DamageBonus; } }

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			PiecePosition p = Viking.Position;
			l.Add(p);

			foreach(PiecePosition aimPos in Board.GetAdjacents(p)) {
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
			// Charges into the free cell and strikes the piece beyond it.
			PiecePosition strikePosition = new PiecePosition(2 * target.X - Viking.Position.X, 2 * target.Y - Viking.Position.Y);
			Board.MovementManager.RegisterMovementInterest(Viking, target, null);
			if(Board.Contains(strikePosition))
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, strikePosition, HitInfo.DefaultVikingHit(Damage), -1));
			return ESkillUseResult.USED;
		}

		return ESkillUseResult.NOT_USED;
	}

	public override string Name { get { return "LANCE_STRIKE_SKILL"; } }
}
