
/// <summary>
/// A four-life enemy with attack power 3 that never reacts to other pieces. On death it queues a
/// square explosion at its own position unless attacking is blocked, and it is worth 600 XP.
/// </summary>
public class LogicFatSnailPiece : CLogicEnemy
{
	private const int K_FAT_SNAIL_LIFE = 4;
	
	public LogicFatSnailPiece(PiecePosition pos, ILogicBoard board)
        : base(pos, board, K_FAT_SNAIL_LIFE)
	{
		Life.OnDeath.Register(Explode);
	}

    public override int BaseAttackPower
    {
        get
        {
            return 3;
        }
    }
	
	public override bool WillReact(IPiece p)
	{
		return false;
	}
	
	public void Explode()
	{
		if(!CanAttack.Free)
		{
			return;
		}
		
		CCommand explosionCommand = Board.CommandFactory.CreateSquareExplosionCommand(null, Position, AttackHitInfo, null);
		Board.GameStack.AddCommand(explosionCommand);
	}
	
	public override uint XP { get{ return 600; } }
}
