/*
 * Serialized reward entry whose enum chooses which reward Build creates. The integer, string and
 * object fields are read differently for each reward type, and an unmatched type gives a
 * NullReward. CanShow is true for every type except QUEST and VIKING.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class LevelRewardData {
	public enum EVikingReward { SHOOTER, SNEAKY, TANK, VALKYRIE, SNIPER, BERSERKER }
	public enum EReward { GOLD, FUEL, XP, ITEM, QUEST, SHIP_UPGRADE, VIKING, HAT }

	[SerializeField] internal EReward _reward;
	[SerializeField] internal uint _intValue;
	[SerializeField] internal uint _intValue2;
	[SerializeField] private uint _intValue3;
	[SerializeField] private string _stringValue;
	[SerializeField] private UnityEngine.Object _objValue;

	public bool CanShow { get { return _reward == EReward.GOLD || _reward == EReward.FUEL || _reward == EReward.XP || _reward == EReward.ITEM || _reward == EReward.SHIP_UPGRADE || _reward == EReward.HAT; } }

	public IReward Build() {
		switch (_reward) {
		case EReward.GOLD:			return new GoldReward(_intValue);
		case EReward.FUEL: 			return new FuelReward(_intValue);
		// For XP rewards, the second value is converted through int into the XP reward type.
		case EReward.XP: 			return new XpReward(_intValue, (EXpRewardType)(int)_intValue2);
		case EReward.ITEM: 			return new ItemReward(_intValue);
		case EReward.QUEST: 		return new QuestReward((QuestDefinition)_objValue);
		case EReward.SHIP_UPGRADE:	return new ShipUpgradeReward(_intValue);
		case EReward.VIKING: 		return new VikingReward(Viking); 
		// For hats, the first value picks the common, uncommon or rare list (0, 1 or 2) and the
		// second value picks the index within it. The third value goes to HatReward along with a
		// fixed 100.
		case EReward.HAT: 			return new HatReward(new List<EHatType[]>{ Hat.COMMOM_HATS, Hat.UNCOMMOM_HATS, Hat.RARE_HATS }[(int)_intValue][(int)_intValue2], (int)_intValue3, 100);
		} 

		return new NullReward();
	}

	/// <summary>
	/// The first value chooses the class and the second the trait, and the string value is passed
	/// as the first argument. Any unmatched value, including VALKYRIE, builds a Valkyrie.
	/// </summary>
	private IVikingData Viking {
		get {
			ETrait trait = (ETrait)(int)_intValue2;
			switch((EVikingReward)(int)_intValue) {
			case EVikingReward.SHOOTER: 	return CStore.Shooter(_stringValue, VikingColors.InitialShooter, trait);
			case EVikingReward.SNEAKY: 		return CStore.Sneaky(_stringValue, VikingColors.InitialSneaky, trait);
			case EVikingReward.TANK: 		return CStore.Tank(_stringValue, VikingColors.InitialTank, trait);
			case EVikingReward.SNIPER: 		return CStore.Sniper(_stringValue, VikingColors.InitialSniper, trait);
			case EVikingReward.BERSERKER: 	return CStore.Berzerker(_stringValue, VikingColors.InitialBerzerker, trait);
			}
			return CStore.Valkyrie(_stringValue, VikingColors.InitialValkyrie, trait);
		}
	}

	public string CodeDescription { get { return "<" + _intValue +" " + _reward + ">"; } }
	public override string ToString () { return string.Format("[LevelRewardData: {0}]", _reward); }
}
