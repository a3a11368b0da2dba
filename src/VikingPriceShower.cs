/*
 * Shows the store's gold price for the viking, re-evaluated every frame, with an extra prefix when
 * the party cannot afford it.
 */
using UnityEngine;

public class VikingPriceShower : VikingDataShower {
	[SerializeField]
	private tk2dTextMesh _label;

	private void Awake() {
		if(_label == null) {
			_label = GetComponent<tk2dTextMesh>();
		}
	}

	protected override void Set(IVikingData data) {
		if(_label != null) {
			uint realPrice = CStore.Evaluate(PartyManager.Party, data).GoldPrice;
			_label.SetLocalizedText((PartyManager.Party.Economy.Gold >= realPrice ? string.Empty : "GR") + "<" + realPrice);
			_baseLayer = null;
		}
	}

	private void Update() {
		Set(Viking);
	}
}
