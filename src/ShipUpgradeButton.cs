/*
 * Shows a ship upgrade's icon and localized name, and on click opens the upgrade's info dialog.
 * Both fields hide when the upgrade is null.
 */
using UnityEngine;

public class ShipUpgradeButton : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _icon;

	[SerializeField]
	private tk2dTextMesh _name;

	private IShipUpgrade _upgrade;

	public void SetShipUpgrade(IShipUpgrade upgrade)
	{
		_upgrade = upgrade;

		if (_icon != null)
		{
			bool show = _upgrade != null;
			_icon.enabled = show;
			if (show)
			{
				_icon.sprite = SpriteIconMananger.GetUpgrade(_upgrade);
			}
		}

		if (_name != null)
		{
			bool show = _upgrade != null;
			_name.enabled = show;
			if (show)
			{
				_name.SetLocalizedText(_upgrade.ToString());
			}
		}
	}

	private void OnClick()
	{
		// The component must be enabled and hold an upgrade, so an empty button ignores clicks.
		if (this.enabled && _upgrade != null)
		{
			AnyItemDialog.ShipUpgradeInfo(_upgrade);
		}
	}
}
