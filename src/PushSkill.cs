public class PushSkill : PullAndPushSkill {

	public PushSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse) : base(viking, board, onUse) {
	}

	// Only a piece beside the viking; it may go to any free cell beside it.
	protected override bool IsFirst(PiecePosition p) {
		return p.IsAdjacent(Viking.Position) && base.IsFirst(p);
	}

	public override string Name { get { return "PUSH_SKILL"; } }
}
