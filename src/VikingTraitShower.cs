/*
 * Shows the localized description of a viking's trait, using the trait type name with a
 * _Description suffix as the key, or clears the label for null data.
 */
using UnityEngine;
using System.Text;

public class VikingTraitShower : VikingDataShower {
	[SerializeField]
	private tk2dTextMesh _label;

	private void Awake() {
		if(_label == null) {
			_label = GetComponent<tk2dTextMesh>();
		}
	}

	private string GetNotation(IVikingData data) {
		StringBuilder builder = new StringBuilder();
		builder.Append(data.TraitType);
		builder.Append("_Description");
		return builder.ToString();
	}

	protected override void Set(IVikingData data) {
		if(_label != null) {
			_label.SetLocalizedText(data != null ? GetNotation(data) : string.Empty);
		}
	}
}
