/*
 * Fills a sell preview with the item's icon, sell price and a description. The description key is
 * the item's string form plus a suffix, and the price label is optional.
 */
using UnityEngine;

public class SellItemDialog : MonoBehaviour
{
	[SerializeField] private SpriteRenderer m_sprite;
	[SerializeField] private tk2dTextMesh m_priceLabel;
	[SerializeField] private tk2dTextMesh m_descriptionLabel;

	public void SetSellInfo(IItem item)
	{
		m_sprite.sprite = SpriteIconMananger.GetItem(item);
		if (m_priceLabel != null)
		{
			m_priceLabel.SetLocalizedText("<" + item.SellPrice);
		}
		
		string description = item.ToString() + "_Description";
		m_descriptionLabel.SetLocalizedText(description);
	}
}
