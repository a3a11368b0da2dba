/// <summary>
/// Base for monsters that never react, with base attack power fixed at 0.
/// </summary>
public abstract class LogicUnreactableMonster : CLogicEnemy
{
	public LogicUnreactableMonster(PiecePosition pos, ILogicBoard board, int life) : base(pos, board, life)
    {
    }
    
    public override int BaseAttackPower {
		get { return 0; }
	}
    
	public override bool WillReact(IPiece piece)
	{
		return false;
	}
}
