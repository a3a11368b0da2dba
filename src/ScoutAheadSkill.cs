using System.Collections.Generic;

// Moves like a leap, to any free cell ahead on the viking's lane.
public class ScoutAheadSkill : LeapSkill {

	public ScoutAheadSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse, 0) {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			PiecePosition p = Viking.Position;
			l.Add(p);

			// Slips past what stands between.
			for(int x = p.X + 1; x < Board.Columns; x++) {
				PiecePosition aimPos = new PiecePosition(x, p.Y);
				if(Board.Contains(aimPos) && Board.GetPiece(aimPos).IsEmpty)
					l.Add(aimPos);
			}

			return l;
		}
	}

	public override string Name { get { return "SCOUT_AHEAD_SKILL"; } }
}
