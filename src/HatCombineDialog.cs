/*
 * Hat-o-Matic's combine screen. It asks for three hats of one rank through the selection dialog
 * and previews them in HatCombineInfo. The combine button pays the fuel price and combines them.
 */
using System.Collections.Generic;
using UnityEngine;

public class HatCombineDialog : MessageDialog
{
    [SerializeField]
    private HatCombineInfo _info;

    [SerializeField]
    private ButtonView _combineButton;

    private List<Hat> _hats = new List<Hat>();

    void Start()
    {
        _combineButton.OnClickEvent.Register(TryCombine);
        PickHat();
    }

    private void PickHat()
    {
        HatSelectionDialog.OpenNew(null, EHatSelection.SELECT, new ActionEventCapsule<Hat>(OnSelection),
            hat => !_hats.Contains(hat) && (_hats.Count == 0 || hat.Rank == _hats[0].Rank));
    }

    private void OnSelection(Hat hat)
    {
        _hats.Add(hat);
        if (_hats.Count < 3)
        {
            PickHat();
        }
        else
        {
            _info.SetHatCombination(_hats[0], _hats[1], _hats[2]);
        }
    }

    private void TryCombine()
    {
        if (_hats.Count < 3)
        {
            PickHat();
            return;
        }

        uint price = (uint)HatManager.CombineFuelPrice(_hats[0], _hats[1], _hats[2]);
        if (PartyManager.Party.Economy.Make(new FuelTransaction(price)).Successful)
        {
            HatManager.Info(HatManager.Combine(_hats[0], _hats[1], _hats[2]), null);
            Close();
        }
        else
        {
            DialogService.Message("HAT_CRAFT_NOT_ENOUGHT_FUEL");
        }
    }
}
