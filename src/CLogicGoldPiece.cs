/*
 * Logic base for gold pieces. Drops and XP are looked up from the default gold balance collection
 * on each read, keyed by this instance. On death the piece reports XP as read at that moment.
 * NullGoldBalance gives no drops and 1 XP.
 */
using System.Collections.Generic;

public class NullGoldBalance : IGoldBalance
{
	public NullGoldBalance ()
	{
	}

	public List<IDrop> Drops
	{
		get{ return new List<IDrop>(); }
	}
	
	public uint XP
	{
		get { return 1; }
	}
}

public abstract class CLogicGoldPiece : LogicDestructalbeObjectPiece
{
	public CLogicGoldPiece (PiecePosition pos, ILogicBoard board) : base(pos, board)
	{
		Life.OnDeath.Register(()=>
		{
			XpAcumulator.NotifyGoldPieceDeath(XP);
		});
	}
	
	public List<IDrop> Drops
	{
		get
		{
			IGoldBalanceCollection cplantBalances = GoldBalanceCollection.Default;
			IGoldBalance balance = cplantBalances.GetBalance(this);
			return balance.Drops;
		}
	}
	
	public uint XP
	{
		get
		{
			IGoldBalanceCollection cplantBalances = GoldBalanceCollection.Default;
			IGoldBalance balance = cplantBalances.GetBalance(this);
			return balance.XP;
		}
	}
	
	public override bool IsGold
	{
		get
		{
			return true;
		}
	} 
}
