/*
 * Splits a gold amount into bag and coin drops in shuffled order, and keeps a view and XP value
 * for one balance entry. Its companion classes supply flower and bush views by piece type, and a
 * collection that always returns one NullGoldBalance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class GoldBalance : IGoldBalance {
	private const int BAG_VALUE = 50;
	private const int COIN_VALUE = 5;
	[SerializeField]
	private GameObject _viewGo = null;

	[SerializeField]
	private uint _goldValue;

	[SerializeField]
	private uint _xpValue;

	public GameObject View { get { return _viewGo; } }

	public static List<IDrop> MakeDrops(uint goldValue) {
		List<IDrop> drops = new List<IDrop>();
		// The party bonus is added first as a fraction of the base and rounded, so 100 gold with a
		// 0.28 bonus becomes 128.
		goldValue += (uint)Mathf.RoundToInt(PartyManager.Party.GoldBonus * goldValue);
		uint testValue = goldValue;
		// The split is greedy: 128 gives two 50 bags, five 5-gold coins and one leftover coin
		// worth 3.
		uint bag50 = goldValue/50;
		uint coings5 = (goldValue - (bag50 * 50))/5;
		uint remainCoins = goldValue - (bag50 * 50) - (coings5 * 5);

		for(int k=0;k<bag50;k++) {
			testValue -= 50;
			drops.Add(new GoldDrop(PartyManager.Party, 50, "Gold_Bag"));
		}

		for(int k=0;k<coings5;k++) {
			testValue -= 5;
			drops.Add(new GoldDrop(PartyManager.Party, 5, "Gold_Coin"));
		}

		if(remainCoins > 0) {
			drops.Add(new GoldDrop(PartyManager.Party, remainCoins, "Gold_Coin"));
		}

		// Shuffles by repeatedly moving the drop at a random index from the remaining list into
		// the result.
		List<IDrop> random = new List<IDrop>();
		while(drops.Count > 0) {
			int index = K10Random.Less(drops.Count);
			random.Add(drops[index]);
			drops.RemoveAt(index);
		}

		return random;
	}

	public List<IDrop> Drops { 
		get {
			return MakeDrops(_goldValue);
		}
	}

	public uint XP { get { return _xpValue; } }
}

public class NullGoldViewProvider : IGoldViewProvider {
	[SerializeField]
	private GameObject _goldFlower;

	[SerializeField]
	private GameObject _goldBush;
	
	/// <summary>
	/// Flower and bush pieces fill the cached view fields through ref, and any other piece gets
	/// null.
	/// </summary>
	public GameObject GetView(IPiece piece) { 
		if(piece is LogicGoldFlowerPiece) {
			return PieceManager.GetPiece("GoldContainer/GoldFlower", ref _goldFlower);
		} else if(piece is LogicGoldBushPiece) {
			return PieceManager.GetPiece("GoldContainer/GoldBush", ref _goldBush);
		}
		
		return null;
	}
}

public class NullGoldBalanceCollection : IGoldBalanceCollection {
	private IGoldBalance _balance = new NullGoldBalance();
	
	public IGoldBalance GetBalance(IPiece piece) { return _balance; }
}
