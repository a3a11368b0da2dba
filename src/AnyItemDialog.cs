/*
 * Shows the details of an item or ship upgrade in one shared layout, for buying, selling or just
 * viewing. Each static entry point loads and instantiates the AnyItemInfo prefab and gets this
 * component from it. It works out which warning keys apply from the party's gold, backpack or
 * ship, and calls SetInfo to fill the labels. It then passes the instance to DialogService, either
 * as a confirmation whose confirm option is enabled only when no blocking warning applies, or as a
 * message with a single OK option. SetInfo skips any serialized reference left unassigned, and
 * SetWarnings grows and reuses label children under the warnings root.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnyItemDialog : MonoBehaviour
{
    /// <summary>
    /// Every serialized reference is optional: SetInfo and SetWarnings check each one for null and
    /// leave that part of the layout unchanged.
    /// </summary>
    [SerializeField] SpriteRenderer _icon;
    [SerializeField] SpriteRenderer _iconBkg;
    [SerializeField] tk2dTextMesh _name;
    [SerializeField] tk2dTextMesh _description;
    [SerializeField] GameObject _priceRoot;
    [SerializeField] tk2dTextMesh _price;
    [SerializeField] GameObject _sellWarning;
    /// <summary>
    /// Root whose children are the warning labels; its first child is the template that SetWarnings
    /// clones when more labels are needed.
    /// </summary>
    [SerializeField] GameObject _warnings;

    /// <summary>
    /// Buying is blocked in two cases, and each adds one warning key: the party's gold is below the
    /// price, or the ship already has the upgrade. For example, with 80 gold and a price of 100
    /// only the gold warning is listed and confirm is disabled.
    /// </summary>
    public static TwoStageFutureWithPermission<bool> BuyShipUpgradeDialog(UpgradeShopDetails info, 
        OverlapToleranceRandomClipFX confirmOverrideSoung = null)
    {
        Object prefab = Resources.Load("Dialog/Content/AnyItemInfo");

        var go = (GameObject)Object.Instantiate(prefab);
        var dlg = go.GetComponent<AnyItemDialog>();

        string name = info.Upgrade.ToString();
        var party = PartyManager.Party;
        
        bool enoughGold = party.Economy.Gold >= info.Price;

        bool shipAlreadyUpgraded = party.Ship.Contains(info.Upgrade);

        var warnings = new List<string>();
        if (!enoughGold)
        {
            warnings.Add("ITEM_BUY_DIALOG_NOT_ENOUGH_GOLD_REASON");
        }

        if(shipAlreadyUpgraded)
        {
            warnings.Add("SHIP_UPGRADE_ALREADY_OWNED_REASON");
        }

        // Upgrade description keys are the upgrade's string plus "Description" with no underscore,
        // while item keys add "_Description".
        dlg.SetInfo(SpriteIconMananger.GetUpgrade(info.Upgrade), true,
            name, name + "Description", true, info.Price, false, warnings);

        // The fifth argument enables confirm, and it is exactly the negation of both warning
        // conditions, so the shown warnings and the enabled state always agree.
        return DialogService.Confirmation(go,
            null, null, "SHIP_UPGRADE_BUY_DIALOG_CONFIRM", 
            enoughGold && !shipAlreadyUpgraded,
            "SHIP_UPGRADE_BUY_DIALOG_CANCEL", null, 
            confirmOverrideSoung);
    }
    
    /// <summary>
    /// Info-only view: the price row and warnings are hidden (showPrice false, null list), and the
    /// dialog is a message with one OK option.
    /// </summary>
    public static IDelayedFuture ShipUpgradeInfo(IShipUpgrade upgrade)
    {
        Object prefab = Resources.Load("Dialog/Content/AnyItemInfo");

        var go = (GameObject)Object.Instantiate(prefab);
        var dlg = go.GetComponent<AnyItemDialog>();

        string name = upgrade.ToString();
        
        dlg.SetInfo(SpriteIconMananger.GetUpgrade(upgrade), true,
            name, name + "Description", false, 0, false, null);

        return DialogService.Message(go, null, null, "OkOption", null);
    }

    public static TwoStageFutureWithPermission<bool> BuyItemDialog(ItemShopDetails info, OverlapToleranceRandomClipFX confirmOverrideSoung = null)
    {
        Object prefab = Resources.Load("Dialog/Content/AnyItemInfo");

        var go = (GameObject)Object.Instantiate(prefab);
        var dlg = go.GetComponent<AnyItemDialog>();

        string name = info.Item.ToString();
        var party = PartyManager.Party;
        
        bool enoughGold = party.Economy.Gold >= info.Price;

        // Gold and backpack are checked independently, so both warnings can apply at once and are
        // listed in that order, gold first.
        bool isBackpackFull = Backpack.Instance.IsFull;
        
        
        var warnings = new List<string>();
        if (!enoughGold)
        {
            warnings.Add("ITEM_BUY_DIALOG_NOT_ENOUGH_GOLD_REASON");
        }
        if (isBackpackFull)
        {
            warnings.Add("ITEM_BUY_DIALOG_BACKPACK_FULL_REASON");
        }

        dlg.SetInfo(SpriteIconMananger.GetItem(info.Item), true,  
            name, name + "_Description", true, info.Price, false, warnings);

        return DialogService.Confirmation(go,
            null, null, "ITEM_BUY_DIALOG_CONFIRM", 
            enoughGold && !isBackpackFull,
            "ITEM_BUY_DIALOG_CANCEL", null, 
            confirmOverrideSoung);
    }

    public static TwoStageFutureWithPermission<bool> SellItemDialog(IItem item,
        OverlapToleranceRandomClipFX confirmOverrideSoung = null)
    {
        Object prefab = Resources.Load("Dialog/Content/AnyItemInfo");

        var go = (GameObject)Object.Instantiate(prefab);
        var dlg = go.GetComponent<AnyItemDialog>();

        string name = item.ToString();
        
        // Sell dialogs show the item's SellPrice with the sell warning turned on, pass no warning
        // list, and always enable confirm.
        dlg.SetInfo(SpriteIconMananger.GetItem(item), true,  
            name, name + "_Description", true, item.SellPrice, true, null);


        return DialogService.Confirmation(go,
            null, null, "ITEM_SELL_DIALOG_CONFIRM", 
            true,
            "ITEM_SELL_DIALOG_BACK", null, 
            confirmOverrideSoung);
    }

    public static IDelayedFuture ItemInfo(IItem item)
    {
        Object prefab = Resources.Load("Dialog/Content/AnyItemInfo");

        var go = (GameObject)Object.Instantiate(prefab);
        var dlg = go.GetComponent<AnyItemDialog>();

        string name = item.ToString();
        
        dlg.SetInfo(SpriteIconMananger.GetItem(item), true,  
            name, name + "_Description", false, 0, false, null);

        return DialogService.Message(go, null, null, "OkOption", null);
    }

    /// <summary>
    /// Name and description go through SetLocalizedText, so they are passed as keys rather than
    /// display text. The sell warning appears only when the price row does, and the price label is
    /// left as it was when showPrice is false.
    /// </summary>
    public void SetInfo(Sprite icon, bool iconBkg, string name, string description, bool showPrice, uint price, bool sellWarning, List<string> warnings)
    {
        if (_icon != null)
            _icon.sprite = icon;

        if (_iconBkg != null)
            _iconBkg.enabled = iconBkg;

        if (_priceRoot != null)
            _priceRoot.SetActive(showPrice);

        if (_sellWarning != null)
            _sellWarning.SetActive(showPrice && sellWarning);

        // The price is prefixed with "<" before localization; for example, a price of 250 is
        // passed as "<250".
        if (showPrice && _price != null)
            _price.SetLocalizedText("<" + price);

        if (_name != null)
            _name.SetLocalizedText(name);

        if (_description != null)
            _description.SetLocalizedText(description);

        SetWarnings(warnings);

        // Runs last, after every label's text and every warning child's active state have been
        // set.
        GALLAVEL.Utils.Unity.Algorithm.UpdateChildrenOrganizers(gameObject);
    }

    void SetWarnings(List<string> warnings)
    {
        if (_warnings == null)
            return;

        // The root is shown only when there is at least one warning and a template child exists; a
        // null or empty list hides it.
        bool any = warnings != null && warnings.Count > 0 && _warnings.transform.childCount > 0;
        _warnings.SetActive(any);

        if (warnings == null)
            return;

        // Clones the first child until there is one label per warning. For example, with 1
        // existing child and 3 warnings, two clones are added at the root's position and parented
        // to it.
        var source = _warnings.transform.GetChild(0).gameObject;
        for (int i = _warnings.transform.childCount; i < warnings.Count; i++)
        {
            var go = (GameObject)(GameObject.Instantiate(source, _warnings.transform.position, Quaternion.identity));
            go.transform.parent = _warnings.transform;
        }

        // Fills the first warnings.Count children in list order and reactivates them, because an
        // earlier call may have hidden them.
        for (int i = 0; i < warnings.Count; i++)
        {
            var child = _warnings.transform.GetChild(i);
            child.gameObject.SetActive(true);
            child.GetComponent<tk2dTextMesh>().SetLocalizedText(warnings[i]);
        }

        // Children beyond the list length, left over from an earlier call with more warnings, are
        // hidden rather than destroyed so they can be reused.
        for (int i = warnings.Count; i < _warnings.transform.childCount; i++)
        {
            _warnings.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
