/*
 * Fills a shop purchase dialog: the slot shows the sale details, and the description label gets
 * the item's "_Description" key. When gold is short or the backpack is full, the matching reason
 * keys are appended, joined by the marker strings below.
 */
using UnityEngine;

public class BuyItemDialog : MonoBehaviour
{
    [SerializeField]
    ItemShopSlot m_saleInfo;

    [SerializeField]
    tk2dTextMesh m_descriptionLabel;

    public void SetSaleInfo(ItemShopDetails info)
    {
        m_saleInfo.SetInfo(info);


        var party = PartyManager.Party;
        string description = info.Item.ToString() + "_Description";
        bool enoughGold = party.Economy.Gold >= info.Price;
        bool isBackpackFull = Backpack.Instance.IsFull;

        if (!enoughGold || isBackpackFull)
        {
            // When both conditions are true, both reason keys are appended, gold first.
            description += "<\n>GR<"
                + (!enoughGold ? "\n>ITEM_BUY_DIALOG_NOT_ENOUGH_GOLD_REASON<" : string.Empty)
                + (isBackpackFull ? "\n>ITEM_BUY_DIALOG_BACKPACK_FULL_REASON" : string.Empty);
        }

        m_descriptionLabel.SetLocalizedText(description);
    }
}
