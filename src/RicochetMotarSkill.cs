/// <summary>
/// Picks a destructible non-viking piece, then any on-board cell next to it, and queues the same
/// hit of 2 plus the damage bonus on both cells. It then fires the direction event for where the
/// ricochet cell lies from the target, passing that cell.
/// </summary>
public class RicochetMotarSkill : TwoStepSkill {

	IEventTrigger<PiecePosition> _onLeft;
	IEventTrigger<PiecePosition> _onRight;
	IEventTrigger<PiecePosition> _onUp;
	IEventTrigger<PiecePosition> _onDown;

	public RicochetMotarSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse,
		IEventTrigger<PiecePosition> onLeft,
		IEventTrigger<PiecePosition> onRight,
		IEventTrigger<PiecePosition> onUp,
		IEventTrigger<PiecePosition> onDown) : base(viking, board, onUse)
	{
		_onLeft = onLeft;
		_onRight = onRight;
		_onUp = onUp;
		_onDown = onDown;
	}

	int Damage { get { return 2 + DamageBonus; } }

	protected override bool IsFirst(PiecePosition p) {
		IPiece piece = Board.GetPiece(p);
		return !piece.IsEmpty && !piece.IsViking && piece.IsDestructable;
	}

	protected override bool IsSecond(PiecePosition target, PiecePosition ricochet) {
		// Unlike PullAndPushSkill, the ricochet cell need not be free, so it may hold any piece or
		// none.
		return ricochet.IsAdjacent(target) && Board.Contains(ricochet);
	}

	protected override void Cast(PiecePosition target, PiecePosition ricochet) {
		// One hit info object is shared by both queued hit commands.
		IHitInfo hit = HitInfo.DefaultVikingHit(Damage);
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, target, hit, -1));
		Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(Viking, ricochet, hit, -1));

		// X is compared first, so a cell that differs in both X and Y counts as left or right;
		// with equal X, a greater Y is up, and anything else, including an equal cell, is down.
		if(ricochet.X < target.X)
			_onLeft.Trigger(ricochet);
		else if(ricochet.X > target.X)
			_onRight.Trigger(ricochet);
		else if(ricochet.Y > target.Y)
			_onUp.Trigger(ricochet);
		else
			_onDown.Trigger(ricochet);
	}

	public override string Name { get { return "RICOCHET_MORTAR_SKILL"; } }
}
