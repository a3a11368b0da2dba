/*
 * Offers a fixed set of random party members for hire, one per node in the list, and buys one for
 * gold after the player confirms. Start fills the data displays of each node and stores the data
 * by index, which the hire handlers then use.
 */
using GALLAVEL.Localization;
using GALLAVEL.Utils.Unity;
using System.Collections.Generic;
using UnityEngine;

public class HireVikingDialog : MonoBehaviour
{
	[SerializeField] private List<GameObject> m_vikings;

	private List<IVikingData> m_vikingDatas = new List<IVikingData>();

	private void Start()
	{
		for (int index = 0; index < m_vikings.Count; index++)
		{
		    // Takes the three random records in turn by index, so node 3 gets the same kind as
		    // node 0.
		    IVikingData data =  new IVikingData[] { CStore.RandomShooter, CStore.RandomSneaky, CStore.RandomTank }[index % 3];

			GameObject vikingNode = m_vikings[index];
			VikingDataShower[] showers = vikingNode.GetComponentsInChildren<VikingDataShower>();
			foreach (var shower in showers)
			{
				shower.SetViking(data);
			}
			Utils.ChangeSortLayers(vikingNode, ESortLayers.Popup);

			m_vikingDatas.Add(data);
		}
	}

	/// <summary>
	/// Each handler needs at least that many nodes, because it indexes the stored list directly.
	/// </summary>
	void Hire0()
	{
		TryBuy(m_vikingDatas[0]);
	}

	void Hire1()
	{
		TryBuy(m_vikingDatas[1]);
	}

	void Hire2()
	{
		TryBuy(m_vikingDatas[2]);
	}

	void TryBuy(IVikingData data)
	{
		IVikingParty party = PartyManager.Party;

		IEconomyTransaction transaction = CStore.Evaluate(party, data);

		// The purchase happens only if the confirmation completes with a positive answer. When the
		// party can't afford it, the message shows the shortfall: a price of 150 with 100 gold
		// shows 50.
		if (transaction.GoldPrice <= party.Economy.Gold)
		{
			string message = "BuyVikingDialog" + "&" + data.GetVikingClass().ToString() + "Color" + "<" + data.Name + ">NC" + "&" + "<" + transaction.GoldPrice;
			var confirm = DialogService.Confirmation(message, "HireVikingTitle", null, "HireThisVikingButton", "DelayHire");
			confirm.OnCompletionWarning = (res, t) =>
			{
				if (res)
				{
					party.BuyViking(data);
				}
			};
		}
		else
		{
			DialogService.Message("CantHireThisViking" + "&" + "<" + (transaction.GoldPrice - party.Economy.Gold));
		}
	}
}
