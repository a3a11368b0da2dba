/*
 * Serialized level goal that builds the matching condition from its enum and integer values, and
 * returns null for an unmatched enum value.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelGoalData {
	public enum EGoal { KillEnemies, AdvanceParts, CollectGold, OpenChests, Hunt, HuntVips, KillBoss }

	[SerializeField] private EGoal _goal;
	[SerializeField] private int _intValue;
	[SerializeField] private int _intValue2;
	[SerializeField] private GameObject _goValue;

	public ICondition Build() {
		switch (_goal) {
		case EGoal.KillEnemies: 	return new KillEnemiesCondition(_intValue);
		case EGoal.AdvanceParts: 	return new AdvancePartsCondition(_intValue);
		case EGoal.CollectGold: 	return new GoldCollectCondition(_intValue);
		case EGoal.OpenChests: 		return new OpenChestsCondition(_intValue);
		// The second value picks a monster by index, clamped into range. For example, 7 with five
		// monsters picks index 4 and -1 picks index 0.
		case EGoal.Hunt: 			return new HuntCondition(_intValue, PieceUtils.Monsters[Mathf.Clamp(_intValue2, 0, PieceUtils.Monsters.Count - 1)]);
		case EGoal.HuntVips: 		return new HuntVipCondition(_intValue, _intValue2);
		case EGoal.KillBoss:		return new KillBossCondition();
		}

		return null;
	}

	public string CodeDescription { get { return "<" + _goal +" " + _intValue + ">"; } }
}
