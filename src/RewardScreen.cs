/*
 * Collects rewards in a static list through Notify, which can run before this screen exists. When
 * the screen starts, it hands them in order to its child RewardResultInfo slots. ToShow lets other
 * screens decide whether to open it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GALLAVEL.Utils.Unity;

using static DataGathering;

public class RewardScreen : MonoBehaviour {

	/// <summary>
	/// Static, so notified rewards outlive scene changes until a screen consumes them or ResetData
	/// clears them.
	/// </summary>
	private static List<RewardInfo> _rewardsToShow = new List<RewardInfo> ();

	private RewardResultInfo[] _rewards;

	[SerializeField] private float _initialDelay = 1.0F;
	[SerializeField] private float _rewardsDelay = 1.0F;

	//------------------
	//  Externals
	//------------------

	public static bool ToShow {
		get {
			return _rewardsToShow.Count > 0;
		}
	}

	public static void ResetData() {
		_rewardsToShow.Clear();
	}

	public static void Notify(Hat hat) {
		_rewardsToShow.Add(new RewardInfo(hat));
	}

	public static void Notify(IItem item) {
		_rewardsToShow.Add(new RewardInfo(item));
	}

	public static void Notify(IShipUpgrade upgrade) {
		_rewardsToShow.Add(new RewardInfo(upgrade));
	}

	//-------------------
	//	Main implementation
	//-------------------


	private void Start() {
		// Includes inactive children, because slots with no reward deactivate themselves and must
		// still be found.
		_rewards = GetComponentsInChildren<RewardResultInfo>(true);

		for(int i = 0; i != _rewards.Length; ++i) {
			if(_rewards[i] == null)
				continue;
			RewardInfo info = null;

			if(i < _rewardsToShow.Count) {
				info = _rewardsToShow[i];
			}

			// Staggered reveal. With both delays at 1, slot 0 shows at 1 s, slot 1 at 2 s and slot
			// 2 at 3 s. Slots past the reward count get null and hide.
			_rewards[i].SetReward(info, i * _rewardsDelay + _initialDelay);
		}

		// Clears every reward, so any reward beyond the number of slots is dropped without being
		// shown.
		ResetData();
		Algorithm.UpdateChildrenOrganizers(gameObject);
	}
}
