using System.Collections.Generic;

public class TrapMasterSkill : BaseVikingSkill {

	IEventTrigger<PiecePosition> _onTargetHit;

	PiecePosition _target;

	public TrapMasterSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse) {
		_onTargetHit = onTargetHit;
	}

	public override void RemoveFocus() {
		_target = null;
	}

	bool IsTarget(PiecePosition p) {
		return Board.Contains(p) && Board.GetPiece(p) is LogicDirectionalTrapPiece;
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
			return Board.GetAdjacents(_target).FindAll(Board.Contains);
		}
	}

	public override ESkillUseResult Use(params PiecePosition[] positions) {
		PiecePosition target = positions[0];
		if(!IsTarget(target))
			return ESkillUseResult.CANCEL;

		_target = target;
		if(positions.Length < 2)
			return ESkillUseResult.NOT_USED;

		PiecePosition aim = positions[positions.Length - 1];
		_target = null;
		if(!aim.IsAdjacent(target) || !Board.Contains(aim))
			return ESkillUseResult.CANCEL;

		// Turns the trap towards the chosen cell, then springs it.
		LogicDirectionalTrapPiece trap = (LogicDirectionalTrapPiece)Board.GetPiece(target);
		if(aim.X > target.X)
			trap.Direction = EDirection.EAST;
		else if(aim.X < target.X)
			trap.Direction = EDirection.WEST;
		else if(aim.Y > target.Y)
			trap.Direction = EDirection.NORTH;
		else
			trap.Direction = EDirection.SOUTH;

		Board.GameStack.AddCommand(Board.CommandFactory.CreateAddStatusCommand(Viking, trap, new TrapAttackBonusStatus(DamageBonus), DurationFactory.Forever));
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, HitInfo.DefaultVikingHit(1), -1));
		_onTargetHit.Trigger(target);

		return ESkillUseResult.USED;
	}

	public override string Name { get { return "TRAP_MASTER_SKILL"; } }
}
