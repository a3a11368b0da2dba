/*
 * Hat workshop menu. OpenNew loads the dialog prefab and shows it as a message, and Start wires
 * its three buttons to crafting, the combine screen and recycling. Crafting needs at least
 * CRAFT_FUEL_COST fuel when clicked and shows a confirmation. Once confirmed, it pays the fuel,
 * rolls a random hat, shows its info and adds it.
 */
using System;
using UnityEngine;

public class HatOMaticDialog : MessageDialog 
{
    [SerializeField]
    private GameObject _upgradeScreen;
    
    [SerializeField]
    private ButtonView _createButton;
    
    [SerializeField]
    private ButtonView _combineButton;
    
    [SerializeField]
    private ButtonView _recycleButton;

    private const uint CRAFT_FUEL_COST = 6;

    void Start()
    {
        if (_createButton != null)
        {
            _createButton.OnClickEvent.Register(OpenCraft);
        }
        if (_combineButton != null)
        {
            _combineButton.OnClickEvent.Register(OpenUpgrade);
        }
        if (_recycleButton != null)
        {
            _recycleButton.OnClickEvent.Register(OpenRecycle);
        }
    }

    public static IDelayedFuture OpenNew()
    {
        var ret = DialogService.Message(Resources.Load("Dialog/Hat-O-Matic") as GameObject);
        
        return ret;
    }

    private void OpenCraft()
    {
        var economy = PartyManager.Party.Economy;
        if (economy.Fuel >= CRAFT_FUEL_COST)
        {
            GameObject confirmation = (GameObject)GameObject.Instantiate(Resources.Load("Dialog/Content/CraftConfirm"));
            
            var d = DialogService.Confirmation(confirmation, 
                      "HAT_O_MATIC_CRAFT_TITLE", 
                      EPopupTitleColor.Purple,
                      "HAT_O_MATIC_CRAFT_BUTTON",
                      "HAT_O_MATIC_CANCEL", null);
            
            // Payment and hat creation run in the confirmation's warning stage, and only after a
            // confirm; fuel is checked at the click, not again here.
            d.OnCompletionWarning = (confirm, delay) =>
            {
                if (confirm)
                {
                    economy.Make(new FuelTransaction(CRAFT_FUEL_COST));
                    
                    var h = Hat.Random(1);
                    HatManager.Info(h, null);
                    HatManager.Add(h);
                }
            };
        }
        else
        {
            DialogService.Message("HAT_CRAFT_NOT_ENOUGHT_FUEL");
        }
    }

    private void OpenUpgrade()
    {
        DialogService.Message(_upgradeScreen);
    }

    private void OpenRecycle()
    {
        // Opens the selection dialog in RECYCLE mode with no viking, so each HatButton click goes
        // to TryRecycle.
        HatSelectionDialog.OpenNew(null, EHatSelection.RECYCLE);
    }
}
