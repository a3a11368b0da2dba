/*
 * On start, fills the gold and fuel labels with how much each has grown since the level began, or
 * hides both labels when no scoreboard controller exists.
 */
using UnityEngine;

public class EconomyBar : MonoBehaviour {
	[SerializeField]
	private GameObject m_goldDelta;
	[SerializeField]
	private GameObject m_fuelDelta;
	[SerializeField]
	private K10Button _goldHelp;
	[SerializeField]
	private K10Button _fuelHelp;

	void Start() {
		if(Singleton<ScoreboardController>.Instance == null) {
			if(m_goldDelta != null) {
				m_goldDelta.SetActive(false);
			}
			if(m_fuelDelta != null) {
				m_fuelDelta.SetActive(false);
			}
		} else {
			IVikingParty party = PartyManager.Party;
			// Each delta is the current amount minus the amount recorded at level start, e.g. 150
			// gold now against 100 at start gives 50, shown after the '+' prefix.
			long gold = (long)(party.Economy.Gold - CBoard.LevelBeginGold);
			long fuel = (long)(party.Economy.Fuel - CBoard.LevelBeginFuel);
			
			if(m_goldDelta != null) {
				m_goldDelta.GetComponentInChildren<tk2dTextMesh>().SetLocalizedText("GY<+" + gold + " gold");
			}
			if(m_fuelDelta != null) {
				m_fuelDelta.GetComponentInChildren<tk2dTextMesh>().SetLocalizedText("GO<+" + fuel + " fuel");
			}
		}
	}
}
