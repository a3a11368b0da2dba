/// <summary>
/// Armored temple snail enemy. It passes 5 to the base constructor, hits for 2 and is worth 275 XP.
/// When it reacts, it queues a hit on the square to its left.
/// </summary>
public class LogicArmoredTempleSnailPiece : CLogicEnemy
{
	public LogicArmoredTempleSnailPiece (PiecePosition pos, ILogicBoard board) : base (pos, board, 5)
	{
	}
	
	public override int BaseAttackPower
	{
		get{ return 2; }
	}

	public override void React (IPiece piece)
	{
		PiecePosition pos = new PiecePosition(Position.X - 1, Position.Y);
		// Hit results reach _OnAttack through the filter.
		CCommand cmd = Board.CommandFactory.CreateHitCommand(this, pos, AttackHitInfo, 0, new EventTriggerFilter<IHitResult>(_OnAttack));
		Board.GameStack.AddCommand(cmd);
	}

	public override uint XP
	{
		get{ return 275; }
	}
}
