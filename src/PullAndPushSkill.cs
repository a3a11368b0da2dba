/// <summary>
/// Moves a destructible piece that is neither a viking nor a boss onto a free cell next to it, with
/// the viking beside either the piece or that cell; a hit of the push collide damage plus the
/// damage bonus is queued at the position the movement manager hands to the callback.
/// </summary>
public class PullAndPushSkill : TwoStepSkill {

	public PullAndPushSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	int Damage { get { return Constants.K_TANK_PUSH_COLLIDE_HIT + DamageBonus; } }

	bool IsFree(PiecePosition p) {
		// Board.Contains comes first, so GetPiece is never asked about a cell off the board.
		return Board.Contains(p) && Board.GetPiece(p).IsEmpty;
	}

	protected override bool IsFirst(PiecePosition p) {
		IPiece piece = Board.GetPiece(p);
		return !piece.IsEmpty && !piece.IsViking && !piece.IsBoss && piece.IsDestructable;
	}

	// Any free cell beside the target when the target is beside the viking; otherwise one beside the viking too.
	protected override bool IsSecond(PiecePosition target, PiecePosition destination) {
		return destination.IsAdjacent(target) && IsFree(destination)
			&& (target.IsAdjacent(Viking.Position) || destination.IsAdjacent(Viking.Position));
	}

	protected override void Cast(PiecePosition target, PiecePosition destination) {
		// Nothing is hit now: the hit is queued only from the movement callback, at the position
		// it reports rather than the chosen destination.
		Board.MovementManager.RegisterMovementInterest(Board.GetPiece(target), destination, (pos) => {
			Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, pos, HitInfo.DefaultVikingHit(Damage), -1));
		});
	}

	public override string Name { get { return "PULL_AND_PUSH_SKILL"; } }
}
