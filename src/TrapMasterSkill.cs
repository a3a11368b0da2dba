/// <summary>
/// Picks a directional trap, then an on-board cell next to it. The trap is turned at once to face
/// that cell. A permanent attack bonus equal to the damage bonus and a hit of 1 on the trap are
/// queued, and the target event fires with the trap's cell.
/// </summary>
public class TrapMasterSkill : TwoStepSkill {

	IEventTrigger<PiecePosition> _onTargetHit;

	public TrapMasterSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse) {
		_onTargetHit = onTargetHit;
	}

	protected override bool IsFirst(PiecePosition p) {
		return Board.GetPiece(p) is LogicDirectionalTrapPiece;
	}

	protected override bool IsSecond(PiecePosition target, PiecePosition aim) {
		return aim.IsAdjacent(target) && Board.Contains(aim);
	}

	protected override void Cast(PiecePosition target, PiecePosition aim) {
		// This cast relies on IsFirst, which admits only LogicDirectionalTrapPiece; Use checks
		// IsTarget again just before Cast.
		LogicDirectionalTrapPiece trap = (LogicDirectionalTrapPiece)Board.GetPiece(target);
		// X is compared first, so a cell that differs in both axes faces east or west; with equal
		// X, a greater Y faces north and anything else faces south.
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
	}

	public override string Name { get { return "TRAP_MASTER_SKILL"; } }
}
