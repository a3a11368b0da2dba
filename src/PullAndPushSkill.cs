using System.Collections.Generic;

public class PullAndPushSkill : BaseVikingSkill {

	public PullAndPushSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	PiecePosition _target;

	int Damage { get { return Constants.K_TANK_PUSH_COLLIDE_HIT + DamageBonus; } }

	public override void RemoveFocus() {
		_target = null;
	}

	bool IsFree(PiecePosition p) {
		return Board.Contains(p) && Board.GetPiece(p).IsEmpty;
	}

	// Pushed away when adjacent to the viking, pulled to a free cell beside the viking otherwise.
	bool IsDestination(PiecePosition target, PiecePosition destination) {
		return destination.IsAdjacent(target) && IsFree(destination)
			&& (target.IsAdjacent(Viking.Position) || destination.IsAdjacent(Viking.Position));
	}

	bool IsTarget(PiecePosition p) {
		if(!Board.Contains(p))
			return false;
		IPiece piece = Board.GetPiece(p);
		if(piece.IsEmpty || piece.IsViking || piece.IsBoss || !piece.IsDestructable)
			return false;
		return Board.GetAdjacents(p).Exists((d) => IsDestination(p, d));
	}

	public override List<PiecePosition> ValidPositions {
		get {
			List<PiecePosition> l = new List<PiecePosition>();

			foreach(IPiece piece in Board) {
				if(IsTarget(piece.Position))
					l.Add(piece.Position);
			}

			return l;
		}
	}

	public override List<PiecePosition> SecondValidPositions {
		get {
			if(_target == null)
				return new List<PiecePosition>();
			return Board.GetAdjacents(_target).FindAll((d) => IsDestination(_target, d));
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
		if(!IsDestination(target, destination))
			return ESkillUseResult.CANCEL;

		Board.MovementManager.RegisterMovementInterest(Board.GetPiece(target), destination, (pos) => {
			Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, pos, HitInfo.DefaultVikingHit(Damage), -1));
		});
		return ESkillUseResult.USED;
	}

	public override string Name { get { return "PULL_AND_PUSH_SKILL"; } }
}
