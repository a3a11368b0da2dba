using System.Collections.Generic;

public class EnhancedMotarSkill : BaseVikingSkill {

	IEventTrigger<PiecePosition> _onTargetHit;

	public EnhancedMotarSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse) {
		_onTargetHit = onTargetHit;
	}

	int Damage { get { return 2 + DamageBonus; } }

	public override void RemoveFocus() {
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				if(!piece.IsEmpty && !piece.IsViking && piece.IsDestructable && Board.Contains(piece.Position))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		if(positions.Length != 1 || !ValidPositions.Contains(positions[0]))
			return ESkillUseResult.CANCEL;

		// Hits the target and, like a blast, the square around it.
		PiecePosition target = positions[0];
		IHitInfo hit = HitInfo.DefaultVikingHit(Damage);
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, hit, -1));
		Board.GameStack.AddCommand(Board.CommandFactory.CreateSquareExplosionCommand(Viking, target, hit, null, true));
		_onTargetHit.Trigger(target);

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "ENHANCED_MORTAR_SKILL"; } }
}
