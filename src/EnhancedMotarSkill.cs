public class EnhancedMotarSkill : MotarSkill {

	public EnhancedMotarSkill(LogicVikingPiece viking, ILogicBoard board, IEventTrigger onUse, IEventTrigger<PiecePosition> onTargetHit) : base(viking, board, onUse, onTargetHit) {
	}

	// Hits the target and, like a blast, the square around it.
	protected override void Strike(PiecePosition target, IHitInfo hit) {
		base.Strike(target, hit);
		Board.GameStack.AddCommand(Board.CommandFactory.CreateSquareExplosionCommand(Viking, target, hit, null, true));
	}

	public override string Name { get { return "ENHANCED_MORTAR_SKILL"; } }
}
