/// <summary>
/// Armored melee snail with 3 life and base attack 1. Each reaction queues a hit, index 0, on the
/// cell at X-1 in its own row, with results passed through to OnAttack. Worth 60 XP.
/// </summary>
public class LogicMeleeSnailArmoredPiece : CLogicEnemy {
	public LogicMeleeSnailArmoredPiece(PiecePosition pos, ILogicBoard board) : base(pos, board, 3) {

	}

	public override int BaseAttackPower {
		get { return 1; }
	}

	public override void React(IPiece piece) {
		CCommand cmd = Board.CommandFactory.CreateHitCommand(this, new PiecePosition(Position.X - 1, Position.Y), AttackHitInfo, 0, new EventTriggerFilter<IHitResult>(_OnAttack));
		Board.GameStack.AddCommand(cmd);
	}
	
	public override uint XP
	{
	    get { return 60; }
	}
}
