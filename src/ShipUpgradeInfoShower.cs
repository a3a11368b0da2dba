/*
 * Shows a ship upgrade's icon, name and description. The text keys come from the upgrade's string
 * form.
 */
using UnityEngine;
using GALLAVEL.Localization;

public class ShipUpgradeInfoShower : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh _name;

	[SerializeField]
	private SpriteRenderer _icon;

	[SerializeField]
	private tk2dTextMesh _description;

	public void SetInfo(IShipUpgrade upgrade)
	{
		var upgradeCode = upgrade.ToString();
		if (_icon != null)
		{
			_icon.sprite = SpriteIconMananger.GetUpgrade(upgrade);
		}
		if (_name != null)
		{
			_name.SetLocalizedText(upgradeCode);
		}
		if (_description != null)
		{
			// The description key is the name key with "Description" appended.
			_description.SetLocalizedText(upgradeCode + "Description");
		}
	}
}
