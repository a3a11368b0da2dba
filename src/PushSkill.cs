using System.Collections.Generic;

public class PushSkill : BaseVikingSkill {

	public PushSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	PiecePosition _target;

	int Damage { get { return Constants.K_TANK_PUSH_COLLIDE_HIT + DamageBonus; } }

	public override void RemoveFocus() {
		_target = null;
	}

	bool IsFree(PiecePosition p) {
		return Board.Contains(p) && Board.GetPiece(p).IsEmpty;
	}

	bool IsTarget(PiecePosition p) {
		if(!Board.Contains(p) || !p.IsAdjacent(Viking.Position))
			return false;
		IPiece piece = Board.GetPiece(p);
		if(piece.IsEmpty || piece.IsViking || piece.IsBoss || !piece.IsDestructable)
			return false;
		return Board.GetAdjacents(p).Exists(IsFree);
	}

	public override List<PiecePosition> ValidPositions {
		get {
			return Board.GetAdjacents(Viking.Position).FindAll(IsTarget);
		}
	}

	public override List<PiecePosition> SecondValidPositions {
		get {
			if(_target == null)
				return new List<PiecePosition>();
			return Board.GetAdjacents(_target).FindAll(IsFree);
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		PiecePosition target = positions[0];
		if(!IsTarget(target))
			return ESkillUseResult.CANCEL;

		_target = target;
		if(positions.Length < 2)
			return ESkillUseResult.NOT_USED;

		PiecePosition destination = positions[positions.Length - 1];
		_target = null;
		if(!destination.IsAdjacent(target) || !IsFree(destination))
			return ESkillUseResult.CANCEL;

		Board.MovementManager.RegisterMovementInterest(Board.GetPiece(target), destination, (pos) => {
			Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, pos, HitInfo.DefaultVikingHit(Damage), -1));
		});
		return ESkillUseResult.USED;
	}

	public override string Name { get { return "PUSH_SKILL"; } }
}
