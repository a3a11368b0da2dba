/*
 * RewardInfo wraps exactly one reward, a hat, an item or a ship upgrade, depending on which
 * constructor built it. RewardResultInfo shows one such reward in a slot: a hat button for hats,
 * or an icon and name for the others. After a delay it turns on its animator, plays a sound and
 * spawns an effect that removes itself. The slot's button opens the matching detail view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GALLAVEL.Utils.Unity;

public class RewardInfo {
	public RewardInfo(IShipUpgrade upgrade) {
		Upgrade = upgrade;
	}
	public RewardInfo(Hat hatReward) {
		HatReward = hatReward;
	}
	public RewardInfo(IItem item) {
		Item = item;
	}
	
	public Hat HatReward {get; private set;}
	public IItem Item {get; private set;}
	public IShipUpgrade Upgrade {get; private set;}
	
	/// <summary>
	/// False only when no reward is set, for example when a constructor was given null.
	/// </summary>
	public bool IsValid {
		get {
			return ( null != HatReward ) || ( null != Item ) || ( null != Upgrade );
		}
	}
}

public class RewardResultInfo : MonoBehaviour {

	[SerializeField] private HatButton _hat;
	[SerializeField] private SpriteRenderer _icon;
	[SerializeField] private tk2dTextMesh _name;
	[SerializeField] private Animator _animator;
	[SerializeField] private GameObject _fx;
	[SerializeField] private K10Button _button;
	[SerializeField]private OverlapToleranceRandomClipFX _reviewSFX;

	private RewardInfo _reward;

	private void Awake() {
		// Registered once, so a click always acts on whatever reward was set last.
		_button.OnClickEvent.Register(OpenDeatils);
	}

	public void SetReward(RewardInfo info, float reviewDelay) {
		_reward = info;
		
		bool valid = (null != info) && info.IsValid;
		
		// Hides the whole slot when there is no usable reward. Activating it first is also what
		// lets the coroutine below start.
		gameObject.SetActive(valid);
		
		if(!valid) {
			return;
		}
		bool usingHat = ( null != info.HatReward );
		
		_hat.gameObject.SetActive( usingHat );
		
		if( usingHat ) {
			// Gives the hat the icon's sorting order so it draws in the same layer as the icon it
			// replaces.
			_hat.SetInitialData( null, null, _icon.sortingOrder );
			_hat.SetHat( info.HatReward );
		}

		_icon.gameObject.SetActive( !usingHat );

		// Started before the name and icon are filled in; they are still set in this same call,
		// well before the delay ends.
		StartCoroutine(ShowCoroutine(reviewDelay));

		if( usingHat ) {
			return;
		}

		if(info.Item!=null) {
			_name.SetLocalizedText(info.Item.ToString());
			_icon.sprite = SpriteIconMananger.GetItem(info.Item);
		}

		// Each RewardInfo holds only one kind, so at most one of these two branches runs.
		if(info.Upgrade!=null) {
			_name.SetLocalizedText(info.Upgrade.ToString());
			_icon.sprite = SpriteIconMananger.GetUpgrade(info.Upgrade);
		}
	}

	private IEnumerator ShowCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		
		_animator.SetBool("IsActive", true);

		_reviewSFX.PlayUnrepeated(transform.position, null);

		if(_fx != null) {
			var fxGO = (GameObject)Instantiate(_fx, transform.position, Quaternion.identity);

			float lifeTime = 0;
			var fxps = fxGO.GetComponentsInChildren<ParticleSystem>();
			foreach(var fx in fxps) {
				// The effect lives as long as its longest particle system duration, e.g. systems
				// of 1.2 s and 2 s keep it for 2 s.
				lifeTime = Mathf.Max(lifeTime, fx.duration);
			}

			fxGO.AddComponent<DelayedDestroy>()._life = lifeTime;
		}
	}

	private void Close() {
		_animator.SetBool("IsActive", false);
	}



	/// <summary>
	/// Hats open through the hat button's own action; items and upgrades open the shared item
	/// dialog.
	/// </summary>
	public void OpenDeatils()  {
		if(_reward == null)
			return;
		
		if(_reward.Item != null) {
			AnyItemDialog.ItemInfo(_reward.Item);
		}
		
		if(_reward.Upgrade != null) {
			AnyItemDialog.ShipUpgradeInfo(_reward.Upgrade);
		}
		
		if(_reward.HatReward != null) {
			_hat.OpenAction();
		}
	}
}
