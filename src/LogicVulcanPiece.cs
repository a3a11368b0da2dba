/// <summary>
/// Vulcan enemy. It passes 3 to the base constructor, hits for 1 and is worth 45 XP. When it
/// reacts, it queues a cross hit around itself.
/// </summary>
public class LogicVulcanPiece : CLogicEnemy
{
	public LogicVulcanPiece (PiecePosition pos, ILogicBoard board) : base (pos, board, 3) 
	{
	}
	
	public override int BaseAttackPower
	{
		get{ return 1; }
	}
	
	public override void React (IPiece piece)
	{
		Board.GameStack.AddCommand(Board.CommandFactory.CreateCrossHitCommand(this, AttackHitInfo, 0, _OnAttack));
	}

	public override uint XP
	{
		get{ return 45; }
	}
}
