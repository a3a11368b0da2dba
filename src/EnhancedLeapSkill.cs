/*
 * Leap skill that moves the viking one tile up or down, then hits every other tile of the landing
 * row. ValidPositions offers the current tile plus any empty on-board tile directly above or
 * below. Use checks every given position against that list before acting.
 */
using System.Collections.Generic;

public class EnhancedLeapSkill : BaseVikingSkill {

	public EnhancedLeapSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, int bonusPower) : base(viking, board, onUse) {
		// Damage is 1 plus bonusPower plus the hat DamageBonus, e.g. bonusPower 1 and a hat bonus
		// of 2 give 4.
		BaseDamage = 1 + bonusPower;
	}

	int BaseDamage { get; set; }

	int Damage { get { return BaseDamage + DamageBonus; } }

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
			if(!l.Contains(p))
				return ESkillUseResult.CANCEL;
			// The first position other than the viking's own becomes the target; sending only the
			// current tile yields NOT_USED.
			if(target == null && !p.Equals(Viking.Position))
				target = p;
		}

		if(target != null) {
			// The move is only registered here, while the row hits go straight onto the game
			// stack.
			Board.MovementManager.RegisterMovementInterest(Viking, target, null);
			// Adiciona o ataque em area, como ele eh 1 tile pra cima ou pra baixo, faz o ataque pras duas linhas restantes.
			for(int i = 0; i < Board.Columns; i++) {
				// The landing column is skipped: with 5 columns and a target X of 2, columns 0, 1,
				// 3 and 4 are hit.
				if(i != target.X) {
					PiecePosition attackPosition = new PiecePosition(i, target.Y);
					Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, attackPosition, HitInfo.DefaultVikingHit(Damage), -1));
				}
			}
			return ESkillUseResult.USED;
		}


		return ESkillUseResult.NOT_USED;
	}

	public override string Name { get { return "ENHANCED_LEAP_SKILL"; } }
}
