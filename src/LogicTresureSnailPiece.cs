/*
 * Treasure snail that lasts 12 player moves. When that time runs out, it fires OnVanish and
 * removes itself from the board. If it is killed before then, it places the treasure-snail drop
 * table on its square and is worth 250 XP; after expiry it is worth 0. Without a board, it uses
 * FakeDuration, which never expires and always reports the starting count.
 */
using System.Collections.Generic;

public class FakeDuration : ICountableDuration
{
	private int _count;
	private CEventSlot _event = new CEventSlot();
	
	public FakeDuration(int _count)
	{
		this._count = _count;
	}
	
	void IDuration.ForceExpiration()
	{
	}
	
	IEventRegister IDuration.OnExpiration
	{
		get{ return _event; }
	}
	
	bool IDuration.IsExpired
	{
		get{ return false; }
	}
	
	string IDuration.SuccinctTextCode
	{
		// For a count of 12 this gives "<12", the same format the view shows.
		get{ return "<" + _count; }
	}
	
	int ICountableDuration.Count
	{
		get{ return _count; }
	}
}

public class LogicTreasureSnailPiece : LogicUnreactableMonster
{
	private ICountableDuration _duration;
	public LogicTreasureSnailPiece (PiecePosition pos, ILogicBoard board) : base (pos, board, 3)
	{
		// The death handler is registered before the duration exists, so _duration is set by the
		// time it can run.
		Life.OnDeath.Register(DeactivationsOnDeath);
		
		if (Board != null)
			_duration = Board.Duration.PlayerMoves(12);
		else
		{
			UnityEngine.Debug.LogError("Fake Treasure Snail Piece, IGNORE IF OPENED SOME PIECE DESCRIPTION DIALOG");
			_duration = new FakeDuration(12);
		}
		// Vanish runs when the duration expires.
		_duration.OnExpiration.Register(Vanish);
	}
	
	public int MovesLasting
	{
		get{ return _duration.Count; }
	}
	
	public IEventRegister OnVanish
	{
		get{ return m_onVanish; }
	}
	
	public List<IDrop> Drop
	{
		get
		{
			IChestBalanceCollection chestCollection = ChestBalanceCollection.Default;
			IChestBalance balance = chestCollection.TreasureSnailBalance;
			return balance.RandomDrop();
		}
	}
	
	private void Vanish()
	{
		m_onVanish.Trigger();
		// OnVanish fires before the piece is destroyed, so listeners still see it on the board.
		Board.DestroyPiece(this);
	}
	
	private void DeactivationsOnDeath()
	{
		// Unregistering stops a later expiry from destroying a piece that is already dead.
		_duration.OnExpiration.Unregister(Vanish);
		if (!_duration.IsExpired)
		{
			List<IDrop> drops = Drop;
			for (int i = 0; i < drops.Count; ++i)
				Board.AddDrop(Position, drops[i]);
		}
	}
	
	public override uint XP
	{
		// Example: killed with moves left gives 250, and expired gives 0.
		get{ return (uint)(_duration.IsExpired? 0 : 250) ; }
	}
	
	private CEventSlot m_onVanish = new CEventSlot();
}
