/// <summary>
/// Door logic piece that requests damage immunity when it is built. Open kills it by dealing damage
/// equal to its current life, which raises the death event exposed as OnOpen. Calling Open again
/// after that does nothing.
/// </summary>
public class LogicDoorPiece : LogicPiece
{
	private int _id;
	
	public LogicDoorPiece(int id, PiecePosition pos, ILogicBoard board) : base(pos, board)
	{
		IgnoreDamage.Request(this);
		_id = id;
	}
	
	public int ID
	{
		get{ return _id; }
	}
	
	public IEventRegister OnOpen
	{
		get{ return Life.OnDeath; }
	}
	
	public void Open()
	{
		ILife lifeD = _lifeComponent;
		if(!lifeD.IsAlive)
			return;
		lifeD.TakeDamage(lifeD.CurrentLife);
	}

	public override bool IsDestructable
	{
		get
		{
			return false;
		}
	}
}
