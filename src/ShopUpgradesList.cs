/*
 * Pages through the shop's ship upgrades, showing only those the party's ship does not yet
 * contain. Slots are wired to DropAt and TryBuy, so a purchase happens either by dragging a slot
 * onto the _ship collider or by confirming a dialog. Both paths end in Buy, which charges gold,
 * grants the upgrade, saves and raises OnSell.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopUpgradesList : PageableItemList
{
    [SerializeField] private Collider                 _ship;
    [SerializeField] private OverlapToleranceRandomClipFX _buySFX;

    private List<UpgradeShopDetails> _upgrades;
    private List<UpgradeShopDetails> _newUpgrades = new List<UpgradeShopDetails>();
    private CEventSlot<UpgradeShopDetails> _onSell = new CEventSlot<UpgradeShopDetails>();

    public IEventRegister<UpgradeShopDetails> OnSell { get { return _onSell; } }

    public override int ItemsCount {
        get {
            // Reading the count rebuilds _newUpgrades, and SetItem indexes into that rebuilt list,
            // so ids hold only until the next read. Example: three offered upgrades with the
            // second already owned give a count of 2, and id 1 is the third upgrade.
            _newUpgrades.Clear();
            if (_upgrades != null) {
                for (int i = 0; i < _upgrades.Count; ++i) {
                    var info   = _upgrades[i];
                    var party  = PartyManager.Party;
                    var     ship   = party.Ship;
                    if (!ship.Contains(info.Upgrade)) {
                        _newUpgrades.Add(info);
                    }
                }
            }
            return _newUpgrades.Count;
        }
    }

    public void Reset(List<UpgradeShopDetails> list) {
        _upgrades   = list;
        ForcePage(0);
    }

    protected override void  SetItem(GameObject go, int id) {
        go.GetComponent<UpgradeShopSlot>().SetInfo(_newUpgrades[id]);
    }
    
    protected override void InitItem(GameObject go, int id) {
        go.GetComponent<UpgradeShopSlot>().SetHandlers(DropAt, TryBuy);
    }
    
    private ITransactionResult Buy(UpgradeShopDetails info) {
        var party   = PartyManager.Party;

        // Owned upgrades are refused before any gold is charged, with a result whose Successful is
        // always false.
        if(party.Ship.Contains(info.Upgrade)) {
            return new UpgradeAlreadyOwnedTransactionResult();
        }

        GoldTransaction transaction = new GoldTransaction(info.Price);
        ITransactionResult result = party.Economy.Make (transaction);
        if (result.Successful) {
            party.Ship.Acquire (info.Upgrade);
            PartyManager.RequestSave();
            _onSell.Trigger(info);
            // Rebuilding the page after a sale drops the bought upgrade from view, since the count
            // now filters it out.
            Reset();
            _buySFX.PlayUnrepeated(transform);
        }
        return result;
    }
    
    public void TryBuy(UpgradeShopDetails info) {
        var future = AnyItemDialog.BuyShipUpgradeDialog(info, _buySFX);
        // Only a confirmed choice buys, and the transaction result is not shown on this path.
        future.OnCompletionWarning = (bool buy, float delay) => {  if (buy) { Buy(info); } };
    }

    private void DropAt(Vector2 pos, UpgradeShopSlot upgradeShopSlot, System.Action releaser) {
        UpgradeShopDetails item = upgradeShopSlot.Info;

        Camera cam = Camera.main;
        Ray ray    = cam.ScreenPointToRay(pos);

        // Perform a ray cast, for precision, and buy only when it hits the ship
        RaycastHit hit;
        // Only a ray from the main camera through the drop point whose nearest hit is the ship
        // collider buys. Any other drop just releases the slot.
        if (Physics.Raycast(ray, out hit) && hit.collider == _ship) {
            ITransactionResult result = Buy(item);
            if (!result.Successful) {
                IDelayedFuture future =DialogService.Message("GR<>" + result.Description, result.Name);
                // On failure the slot is released only after the message dialog completes.
                future.OnCompletionWarning = (float delay) => { releaser();} ;
                    
            } else {
                releaser();
            }
        } else {
            releaser();
        }
    }

    public class UpgradeAlreadyOwnedTransactionResult : ITransactionResult
    {
        public string Name
        {
            get
            {
                return "UpgradeAlreadyOwnedTransactionResult";
            }
        }

        public string Description
        {
            get
            {
                return "UpgradeAlreadyOwnedTransactionResultDescription";
            }
        }

        public IEconomyTransaction Transaction
        {
            get
            {
                return null;
            }
        }

        public bool Successful
        {
            get
            {
                return false;
            }
        }
    }
}
