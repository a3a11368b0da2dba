/// <summary>
/// Lever logic piece. Its death queues a lever command, and its ID chooses the tint its view shares
/// with doors.
/// </summary>
public class LogicLeverPiece : LogicPiece
{
	private int _id;
	
	public LogicLeverPiece(int id, PiecePosition pos, ILogicBoard board) : base(pos, board)
	{
		_id = id;
		Life.OnDeath.Register(Ignite);
	}
	
	public int ID
	{
		get{ return _id; }
	}
	
	private void Ignite()
	{
		Board.GameStack.AddCommand(Board.CommandFactory.CreateLeverCommand(this, null));
	}
}
