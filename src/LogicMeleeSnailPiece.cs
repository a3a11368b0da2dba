/// <summary>
/// Melee snail with 2 life and base attack 1. Each reaction queues a hit on the cell at X-1 in its
/// row, index 0, with results filtered into the OnAttack slot. Worth 30 XP.
/// </summary>
public class LogicMeleeSnailPiece : CLogicEnemy {
	public LogicMeleeSnailPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 2) {

	}

	public override int BaseAttackPower {
		get { return 1; }
	}

	public override void React(IPiece piece) {
		PiecePosition front_pos = new PiecePosition(Position.X - 1, Position.Y);
		

		CCommand cmd = Board.CommandFactory.CreateHitCommand(this, front_pos, AttackHitInfo, 0, new EventTriggerFilter<IHitResult>(_OnAttack));
		Board.GameStack.AddCommand(cmd);
	}
    public override uint XP
    {
        get { return 30; }
    }
}
