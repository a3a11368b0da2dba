/*
 * Fills the ship-upgrade purchase dialog for one offer. The slot shows the offer. The description
 * label gets the upgrade's localisation key, plus reason keys when the party has less gold than
 * the price or already owns the upgrade.
 */
using UnityEngine;

public class BuyShipUpgradeDialog : MonoBehaviour {

    [SerializeField]
    private UpgradeShopSlot _saleInfo;

    [SerializeField]
    private tk2dTextMesh _descriptionLabel;
    
    public void SetSaleInfo (UpgradeShopDetails info)
    {
        _saleInfo.SetInfo(info);

        IVikingParty party = PartyManager.Party;

        string descriptionString = info.Upgrade.ToString() + "Description";

        bool canAfford = party.Economy.Gold >= info.Price;
        bool alreadyOwned = party.Ship.Contains(info.Upgrade);

        if(!canAfford || alreadyOwned)
        {
            descriptionString += "<\n>GR<" + (!canAfford ? "\n>ITEM_BUY_DIALOG_NOT_ENOUGH_GOLD_REASON<" : string.Empty) + (alreadyOwned ? "\n>SHIP_UPGRADE_ALREADY_OWNED_REASON" : string.Empty);
        }

        _descriptionLabel.SetLocalizedText(descriptionString);
    }
}
