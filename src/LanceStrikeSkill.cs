/*
 * The valid cells are the viking's own cell and the empty adjacent cells. After the base leap
 * returns USED, a hit of the lance damage plus the damage bonus is queued on the cell beyond the
 * chosen one.
 */
using System.Collections.Generic;

// Moves like a leap, to a free cell beside the viking in any direction, and strikes the piece beyond it.
public class LanceStrikeSkill : LeapSkill {

	public LanceStrikeSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse, 0) {
	}

	int Damage { get { return Constants.K_TANK_LANCE_STRIKE_HIT + DamageBonus; } }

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
		ESkillUseResult result = base.Use(positions);
		if(result == ESkillUseResult.USED) {
			PiecePosition target = System.Array.Find(positions, (p) => !p.Equals(Viking.Position));
			// The viking's position is reflected through the target: a viking at (2,3) with a
			// target at (3,3) strikes (4,3).
			PiecePosition strikePosition = new PiecePosition(2 * target.X - Viking.Position.X, 2 * target.Y - Viking.Position.Y);
			if(Board.Contains(strikePosition))
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, strikePosition, HitInfo.DefaultVikingHit(Damage), -1));
		}
		return result;
	}

	public override string Name { get { return "LANCE_STRIKE_SKILL"; } }
}
