/*
 * Shows one viking from the party pool at a time, with left and right buttons to step through it
 * and an upgrade dialog. m_id holds the index on show. SetViking(int) clamps it to the pool and
 * hides the arrow at either end. The registered OnVikingDataSet callback refreshes the upgrade
 * button whenever a viking is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditPartyController : VikingInfoShower
{
	[SerializeField]
	private GameObject m_leftButton;

	[SerializeField]
	private GameObject m_rightButton;

	[SerializeField]
	private GameObject m_upgradeButton;

	[SerializeField]
	private tk2dTextMesh m_upgradeButtonText;

	private int m_id = -1;

	private void Awake()
	{
		OnVikingDataSet.Register(OnSetViking);
	}

	private void Start()
	{
		SetViking(0);
	}

	private void SetViking(int id)
	{
		IVikingParty party = PartyManager.Party;
		List<IVikingData> vikings = party.Pool;
		if (vikings.Count > 0)
		{
			// For example, with three vikings, Right at index 2 asks for 3, which clamps back to
			// 2; an empty pool leaves m_id and the display unchanged.
			m_id = Mathf.Clamp(id, 0, vikings.Count - 1);
			SetViking(party.Pool[m_id]);
			m_leftButton.SetActive(m_id > 0);
			m_rightButton.SetActive(m_id < vikings.Count - 1);
		}
	}

	private void OnSetViking(IVikingData data)
	{
		if (data != null)
		{
			m_upgradeButton.SetActive(data.CalculateUpgradeCredits() > 0);
			m_upgradeButtonText.SetLocalizedText("UpgradeViking&<" + data.CalculateUpgradeCredits());
		}
	}

	private void Upgrade()
	{
		IVikingData data = PartyManager.Party.Pool[m_id];
		if (data.CalculateUpgradeCredits() == 0)
		{
			return;
		}
		GameObject original = (GameObject)Resources.Load("Dialog/UpgradeScreen");
		IDelayedFuture future = DialogService.Message<UpgradeVikingDialog>(original, delegate(UpgradeVikingDialog dialog)
		{
			dialog.SetViking(data);
		});
	}

	private void UpdateConfirm(float delay)
	{
		UpdateViking();
	}

	private void UpdateViking()
	{
		SetViking(m_id);
	}

	private void Left()
	{
		SetViking(m_id - 1);
	}

	private void Right()
	{
		SetViking(m_id + 1);
	}
}
