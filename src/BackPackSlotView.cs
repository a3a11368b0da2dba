/*
 * Fills a slot view from an item. An empty item hides the whole object. Otherwise the icon and
 * every title and description mesh are set, using the item's string as the localization key and
 * appending _DESCRIPTION for descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackPackSlotView : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _icon;
    
	[SerializeField]
	private List<tk2dTextMesh> _title = new List<tk2dTextMesh>();

	[SerializeField]
	private List<tk2dTextMesh> _description = new List<tk2dTextMesh>();

	public void SetItem(IItem item)
	{
		// The item must not be null, even for an empty slot.
		bool elem = !item.IsEmpty;
		gameObject.SetActive (elem);
		if (elem) {
			_icon.sprite = SpriteIconMananger.GetItem (item);
			for(int i = 0; i < _title.Count; ++ i) {
				_title[i].SetLocalizedText(item.ToString ());
			}
			for(int i = 0; i < _description.Count; ++ i) {
				_description[i].SetLocalizedText  (item.ToString () + "_DESCRIPTION");
			}
		}
	}

}
