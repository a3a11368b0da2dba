/*
 * Shows a skill or an upgrade with its icon, localized name and description, its costs, and as
 * many blocking reasons as there are labels. The reason flags decide whether the buy section is
 * shown, which cost gets a different prefix, and which reason labels appear. Each setter ends by
 * rearranging the child layouts.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeApplyDialog : MonoBehaviour
{
	[SerializeField] private SpriteRenderer m_icon;
	[SerializeField] private tk2dTextMesh m_name;
	[SerializeField] private tk2dTextMesh m_detail;
	[SerializeField] private tk2dTextMesh m_description;

	[SerializeField] private tk2dTextMesh _price;
	[SerializeField] private tk2dTextMesh _fuelCost;

	[SerializeField] private GameObject _buyData;
	[SerializeField] private List<tk2dTextMesh> _reasons;

	public void SetSkill(string name)
	{
		m_icon.sprite = SpriteIconMananger.GetSkill(name);

		m_name.SetLocalizedText("Upgrade" + name);
		m_description.SetLocalizedText("Upgrade" + name + "Description");

		// A skill has no buy section and no reasons, only its cost line.
		_buyData.SetActive(false);

		m_detail.gameObject.SetActive(true);
		m_detail.SetLocalizedText("<" + Utils.ManaSymbol + "1");

		for (int index = 0; index < _reasons.Count; index++)
		{
			_reasons[index].gameObject.SetActive(false);
		}

		// Runs after the visibility changes, so the child layouts take the shown and hidden labels
		// into account.
		GALLAVEL.Utils.Unity.Algorithm.UpdateChildrenOrganizers(gameObject);
	}

	public void SetUpgrade(IVikingUpgrade upgrade, EUpgradeApplyResult reasons)
	{
		m_icon.sprite = SpriteIconMananger.GetVikingUpgrade(upgrade);

		m_name.SetLocalizedText("Upgrade" + upgrade.Name);
		m_description.SetLocalizedText("Upgrade" + upgrade.Name + "Description");

		var alreadyOwned = (reasons & EUpgradeApplyResult.ALREADY_OWNED) == EUpgradeApplyResult.ALREADY_OWNED;
		var expired = (reasons & EUpgradeApplyResult.UPGRADE_EXPIRED) == EUpgradeApplyResult.UPGRADE_EXPIRED;
		// The buy section is hidden when the upgrade is already owned or has expired.
		var show = !alreadyOwned && !expired;
		_buyData.SetActive(show);

		if (upgrade.IsSkill)
        {
			m_detail.gameObject.SetActive(true);
			m_detail.SetLocalizedText("<" + Utils.ManaSymbol + "1");
        }
		else
		{
			m_detail.gameObject.SetActive(false);
			// Without the detail line, the name gets a fixed wrap width, and Commit applies it to
			// the text mesh.
			m_name.wordWrapWidth = 35;
			m_name.Commit();
		}
		

		var enoughtMoney = (reasons & EUpgradeApplyResult.NOT_ENOUGHT_MONEY) != EUpgradeApplyResult.NOT_ENOUGHT_MONEY;
		var enoughtPoints = (reasons & EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS) != EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS;
		// Each cost switches its prefix when the matching shortage flag is set.
		_price.SetLocalizedText((enoughtMoney ? "<" : "GR<") + upgrade.GoldCost);
		_fuelCost.SetLocalizedText(enoughtPoints ? "<1" : "GR<1");

		UnityEngine.Debug.Log(reasons);

		List<EUpgradeApplyResult> correctReasons = new List<EUpgradeApplyResult>();
		// Reasons are collected in display order: blocked first, then upgrade points, then money.
		// For example, BLOCKED with NOT_ENOUGHT_MONEY fills the first label with the blocked text
		// and the second with the money text.
		if(show)
		{
			if((reasons & EUpgradeApplyResult.UPGRADE_BLOCKED) == EUpgradeApplyResult.UPGRADE_BLOCKED)
			{
				correctReasons.Add(EUpgradeApplyResult.UPGRADE_BLOCKED);
			}
			if ((reasons & EUpgradeApplyResult.UPGRADE_EXPIRED) == EUpgradeApplyResult.UPGRADE_EXPIRED)
			{
				correctReasons.Add(EUpgradeApplyResult.UPGRADE_EXPIRED);
			}
			else
			{
				if(!enoughtPoints)
				{
					correctReasons.Add(EUpgradeApplyResult.NOT_ENOUGHT_UPGRADE_POINTS);
				}
				if(!enoughtMoney)
				{
					correctReasons.Add(EUpgradeApplyResult.NOT_ENOUGHT_MONEY);
				}
			}
		}


		for(int index = 0; index < _reasons.Count; index++)
		{
		    // Shows one label per collected reason and hides the rest; any reasons beyond the
		    // label count are dropped. The localization key is the enum name plus a suffix.
		    _reasons[index].gameObject.SetActive(correctReasons.Count > index);
		    if(correctReasons.Count > index)
				_reasons[index].SetLocalizedText(correctReasons[index].ToString() + "_description");
		}
		
		GALLAVEL.Utils.Unity.Algorithm.UpdateChildrenOrganizers(gameObject);
    }
}
