/*
 * Shows an item's icon and localized name in a slot, and on click opens the item's info, or help
 * for a locked or empty slot. SetItem stores the item and the lock flag that OnClick later reads.
 */
using UnityEngine;

public class ItemButton : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _icon;

	[SerializeField]
	private tk2dTextMesh _name;

	private IItem _item;

	/// <summary>
	/// This starts true, so a slot that was never given an item is treated as locked.
	/// </summary>
	private bool _isLock = true;

	public void SetItem(IItem item, bool isLock = false)
	{
		_isLock = isLock;

		if (_icon != null)
		{
			_icon.enabled = true;
		}
		_item = item;

		if (_icon != null)
		{
			bool show = _item != null;
			_icon.enabled = show;
			if (show)
			{
				_icon.sprite = SpriteIconMananger.GetItem(_item);
			}
		}

		if (_name != null)
		{
			bool show = _item != null;
			_name.enabled = show;
			if (show)
			{
				_name.SetLocalizedText(_item.ToString());
			}
		}
	}

	private void OnClick()
	{
		// A filled slot opens item info. An empty slot picks its help text from the lock flag set
		// by SetItem, which defaults to false.
		if (_icon.enabled && _item != null)
		{
			AnyItemDialog.ItemInfo(_item);
		}
		else if (_isLock)
		{
			DescriptionPopUps.OpenClosedBackpackSlotHelp();
		}
		else
		{
			DescriptionPopUps.OpenEmptyBackpackSlotHelp();
		}
	}
}
