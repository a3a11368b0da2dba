/*
 * Dialog that pages through the party's vikings, showing stats, upgrade tiers and hat, and runs
 * tutorial tips between other popups. Paging goes through the ID property, which clamps the index
 * and calls SetViking and UpdateButtons only when it changes. Page order lists filled party slots
 * first, then pool members not in use, and GetViking and GetId share that order. A popup counter,
 * raised by tier dialogs and hat selection and lowered when they close, holds the tip coroutine
 * back. _isOpen stops the coroutine once Close runs.
 */
using System.Collections;
using System.Collections.Generic;
using GALLAVEL.Utils.Unity;
using UnityEngine;

public class UpgradeVikingDialog : MessageDialog {

	private const string K_THORK_UPGRADE = "UpgradeThorkTip";
	private const string K_HAT_TIP       = "HAT_TIP4";

	[SerializeField]
	tk2dTextMesh        m_upgradePoints;
	IVikingData         m_viking;
	[SerializeField]
	TierUpgradeUI[]     m_skillTiers = new TierUpgradeUI[4];
	[SerializeField]
	PrefabTip           m_upgradeTip;
	[SerializeField]
	PrefabTip           _hatTip;
	[SerializeField]
	Animator            _leftButton;
	[SerializeField]
	Animator            _rightButton;
	[SerializeField]
	HatButton           _hatButton;
	[SerializeField]
	K10Button           _lifeHelp;
	[SerializeField]
	K10Button           _energyHelp;
	[SerializeField]
	K10Button           _attackHelp;
	[SerializeField]
	K10Button           _upgradePointsHelp;
	[SerializeField]
	SpriteRenderer      _holoRenderer;

	[SerializeField]
	Transform           _upgrades;
	[SerializeField]
	Transform           _hatInfo;

	/// <summary>
	/// Number of child dialogs currently open; tips wait until it is back to 0.
	/// </summary>
	int                 _popups               = 0;
	bool                _isOpen               = true;

	Vector3 UpgradeScale 
	{
		// Scale handed to the tip so it matches the upgrades area, falling back to the dialog's
		// own scale.
		get { return _upgrades != null ? _upgrades.lossyScale : transform.lossyScale; }
	}

	Vector3 HatScale 
	{
		get { return _hatInfo != null ? _hatInfo.lossyScale : transform.lossyScale; }
	}

	void OnEnable()
	{
		if(_lifeHelp != null)
		{
			_lifeHelp.OnClickEvent.Register(DescriptionPopUps.OpenLifeHelp);
		}

		if(_energyHelp != null)
		{
			_energyHelp.OnClickEvent.Register(DescriptionPopUps.OpenEnergyHelp);
		}

		if(_attackHelp != null)
		{
			_attackHelp.OnClickEvent.Register(DescriptionPopUps.OpenAttackPowerHelp);
		}

		if(_upgradePointsHelp != null)
		{
			_upgradePointsHelp.OnClickEvent.Register(DescriptionPopUps.OpenUpgradePointsHelp);
		}
	}

	void OnDisable()
	{
		if(_lifeHelp != null)
		{
			_lifeHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenLifeHelp);
		}
		
		if(_energyHelp != null)
		{
			_energyHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenEnergyHelp);
		}
		
		if(_attackHelp != null)
		{
			_attackHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenAttackPowerHelp);
		}
		
		if(_upgradePointsHelp != null)
		{
			_upgradePointsHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenUpgradePointsHelp);
		}
	}

	private static IVikingParty Party 
	{
		get { return PartyManager.Party; }
	}

	private int Length 
	{
		get { return Party.Pool.Count; }
	}

	private int     _id             = -1;
	private int ID
	{
		get { return _id; }
		set
		{
			// Clamps to the pool: with 7 vikings, 9 becomes 6 and -1 becomes 0.
			int id = Mathf.Clamp(value, 0, Length - 1);
			// An unchanged index does nothing; Dismiss relies on this by resetting _id first.
			if (_id != id)
			{
				_id = id;
				this.SetViking(_id);
				this.UpdateButtons();
			}
		}
	}

	public void NextPage()
	{
		this.ID++;
	}

	public void PreviousPage()
	{
		this.ID--;
	}

	private void UpdateButtons()
	{
		// Arrow animators and colliders are enabled only when a page exists in that direction.
		bool leftEnabled = _id > 0;
		bool rightEnabled = _id < this.Length - 1;

		_leftButton.SetBool("IsActive", leftEnabled);
		_rightButton.SetBool("IsActive", rightEnabled);

		_leftButton.GetComponentInChildren<BoxCollider>().enabled = leftEnabled;
		_rightButton.GetComponentInChildren<BoxCollider>().enabled = rightEnabled;
		_hatButton.SetInitialData(null, m_viking, m_bkg.SortingOrder);
		_hatButton.SetHat(HatManager.MyHat(m_viking));
		VikingDataShower.Reset.Trigger();
	}

	void Start()
	{
		// Skipped when SetViking already ran, since it sets _id through GetId.
		if (_id == -1)
		{
			this.ID = 0;
		}

		for (int i = 0; i < m_skillTiers.Length; i++)
		{
			// Tier dialogs report opening and closing so the popup counter stays balanced.
			m_skillTiers[i].OnDialogOpen 	= () => this.OnDialogOpen();
			m_skillTiers[i].OnDialogClose 	= () => this.OnDialogClose();
		}
	}

	private void OnDialogOpen()
	{
		m_upgradeTip.TryClose();
		_popups++;
	}

	private void OnDialogClose()
	{
		// Once any viking has spent upgrade credits, the upgrade tip is recorded as learned.
		if(HasLearnUpgrade)
		{
			m_upgradeTip.NotifyLearn(K_THORK_UPGRADE);
		}

		_popups--;
	}
	
	public void OpenHatSelection()
	{
		_popups++;
		var future = HatSelectionDialog.OpenNew(m_viking, EHatSelection.EQUIP);
		// The counter is lowered only when hat selection completes, with the buttons and hat
		// refreshed.
		future.OnCompletionWarning = (float delay) =>{
			this.UpdateButtons();
			_popups --;
		};
	}

	/// <summary>
	/// True when any pool viking has fewer credits than level minus one: level 4 with 2 credits
	/// returns true.
	/// </summary>
	private static bool HasLearnUpgrade 
	{
		get 
		{
			List<IVikingData> list = Party.Pool;
			for (int i = 0; i < list.Count; i++)
			{
				IVikingData viking      = list[i];
				int userCredits         = viking.CalculateUpgradeCredits();
				int level               = viking.CalculateLevel() - 1;
				if(userCredits < level)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Two phases. The upgrade tip repeats while the current viking has credits, no one has spent
	/// any, it is not learned and the dialog is open. The hat tip then repeats while its tutorial
	/// is needed. Each show waits for the popup counter to reach 0.
	/// </summary>
	private IEnumerator TryOpenTip()
	{          
		while (m_viking != null && m_viking.CalculateUpgradeCredits() > 0  && !HasLearnUpgrade && !m_upgradeTip.IsLearned(K_THORK_UPGRADE) && _isOpen)
		{
			while(_popups > 0) yield return null;
			m_upgradeTip.TryShow(K_THORK_UPGRADE, UpgradeScale);
			while (m_upgradeTip.IsShowing) yield return null;
			while(_popups > 0) yield return null;
			// Yields at least one frame per pass, so the loop cannot spin within a frame if the
			// tip does not show.
			yield return null;
		}

		while(HatTutorial.NeedTutorial && _isOpen)
		{
			while(_popups > 0) yield return null;
			_hatTip.TryShow(K_HAT_TIP, HatScale);
			while(_hatTip.IsShowing && HatTutorial.NeedTutorial) yield return null;

			// Closes the hat tip explicitly, because the wait above also ends when the tutorial is
			// no longer needed while the tip is still up.
			_hatTip.TryClose();
			while(_popups > 0) yield return null;
			yield return null;
		}
	}

	public void SetViking(int id)
	{
		IVikingData vikingData = this.GetViking(id);
		if (vikingData != null)
		{
			this.SetViking(vikingData);
		}
	}

	public void SetViking(IVikingData data)
	{
		m_viking = data;
		
		VikingDataShower[] showers = base.GetComponentsInChildren<VikingDataShower>();
		for (int i = 0; i < showers.Length; i++)
		{
			// Showers get the holo renderer's sorting order when one is assigned, otherwise null.
			int? layer = null;
			if(_holoRenderer != null)
			{
				layer = _holoRenderer.sortingOrder;
			}
			showers[i].SetViking(data, layer);
		}

		Utils.ChangeSortLayers(gameObject, ESortLayers.Popup);

		_title.SetText("<" + data.Name);
		m_upgradePoints.SetLocalizedText("<" + data.CalculateUpgradeCredits());
		StartCoroutine(this.TryOpenTip());

		List<VikingUpgradeTier> skillTiers = data.GetUpgradeTiers();
		// Bounded by both the UI slots and the data tiers; UI slots without data keep their
		// previous content. ResetData is passed so a tier can trigger a full refresh.
		for (int i = 0; i < m_skillTiers.Length && i < skillTiers.Count; i++)
		{
			m_skillTiers[i].SetTier(data, skillTiers[i], data.UpgradeAttributeTierIsOpen(i), data.UpgradeSkillTierIsOpen(i), ResetData);
		}

		// Resynced from the data so paging continues from this viking even when it was set
		// directly.
		_id = this.GetId(data);
		this.UpdateButtons();
		Algorithm.UpdateChildrenOrganizers(gameObject);
	}

	/// <summary>
	/// Walks the 5 party slots, skipping null or null-class entries, then pool vikings not in use.
	/// With slots A, B and free pool C, D, id 3 returns D. An id at or below 0 returns the first
	/// match, and an id past the end returns null.
	/// </summary>
	private IVikingData GetViking(int id)
	{
		IVikingParty party = Party;		
		List<IVikingData> data = party.Pool;

		for (int i = 0; i < 5; i++)
		{
			IVikingData viking = party.GetVikingData(i);
			if(viking != null && viking.GetVikingClass().Equals(CVikingParty.NullVikingClass) == false)
			{
				if(id <= 0)
				{
					return viking;
				}
				id --;
			}
		}

		for (int i = 0; i < data.Count; i++)
		{
			IVikingData viking = data[i];
			if(party.IsInUse(viking) == false)
			{
				if(id <= 0)
				{
					return viking;
				}
				id --;
			}
		}
		return null;
	}    

	/// <summary>
	/// Inverse of GetViking over the same order; returns -1 when the viking is not found.
	/// </summary>
	private int GetId(IVikingData data)
	{
		IVikingParty party = Party;		
		List<IVikingData> pool = party.Pool;
		
		int itId = 0;
		for (int i = 0; i < 5; i++)
		{
			IVikingData viking = party.GetVikingData(i);
			if(viking != null && viking.GetVikingClass().Equals(CVikingParty.NullVikingClass) == false)
			{
				if(viking == data)
				{
					return itId;
				}
				itId ++;
			}
		}
		
		for (int i = 0; i < pool.Count; i++)
		{
			IVikingData viking = pool[i];
			if(party.IsInUse(viking) == false)
			{
				if(viking == data)
				{
					return itId;
				}
				itId ++;
			}
		}
		return -1;
	}

	/// <summary>
	/// Clearing _id first forces the setter to see a change, so the same page is rebuilt and
	/// re-clamped against the current pool size.
	/// </summary>
	public void Dismiss()
	{
		int newId = _id;
		_id = -1;
		this.ID = newId;
	}
	
	public void ResetData()
	{
		this.SetViking(m_viking);
	}

	void OnDestroy()
	{
		this.CheckTipClose();
	}

	/// <summary>
	/// Runs from both Close and OnDestroy. It marks the upgrade tip learned if the current viking
	/// has fewer credits than level minus one, then closes both tips.
	/// </summary>
	private void CheckTipClose()
	{
		if(m_viking.CalculateLevel() - 1 > m_viking.CalculateUpgradeCredits())
		{
			m_upgradeTip.NotifyLearn(K_THORK_UPGRADE);
		}
		
		m_upgradeTip.TryClose();

		_hatTip.TryClose();
	}

	public override void Close ()
	{
		// Set before closing so the tip coroutine's loops stop at their next check.
		_isOpen = false;
		base.Close ();
		
		CheckTipClose();
	}
}
