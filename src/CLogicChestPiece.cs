/*
 * Chest logic piece. Its ID chooses the balance entry used for drops, and its death reports a
 * fixed 100 to the XP accumulator. NullChestBalance is a balance that never drops anything.
 */
using System.Collections.Generic;

public class NullChestBalance : IChestBalance
{
    public NullChestBalance()
    { }

    public List<IDrop> RandomDrop()
    {
        return new List<IDrop>();
    }
}

public class CLogicChestPiece : LogicDestructalbeObjectPiece
{
    public CLogicChestPiece(PiecePosition pos, ILogicBoard board, int id)
        : base(pos, board)
    {
        ID = id;
        Life.OnDeath.Register(NotifyDeath);
    }

    public int ID { get; protected set; }

    /// <summary>
    /// Calls RandomDrop on every read; nothing is cached between reads.
    /// </summary>
    public List<IDrop> Drop
    {
        get
        {
            IChestBalanceCollection chestCollection = ChestBalanceCollection.Default;
            IChestBalance balance = chestCollection.GetBalance(ID);
            return balance.RandomDrop();
        }
    }

    public override bool IsChest
    {
		get
		{
			return true;
		}
	}
	
	private void NotifyDeath()
	{
		XpAcumulator.NotifyChestDeath(100);
	}
}
