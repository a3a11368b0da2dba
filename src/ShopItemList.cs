/*
 * Shop grid that lists purchasable items and lets the player buy one either by confirming a dialog
 * or by dragging its slot onto a backpack slot. Both ways pay through the party economy, add the
 * item to the backpack, save it and raise OnSell.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopItemList : PageableItemList
{
    /// <summary>
    /// A fixed failed result that Buy returns when the backpack is full, so no gold is taken.
    /// DropAt shows its Name and Description in a message.
    /// </summary>
    public class BackpackFullTransactionResult : ITransactionResult
    {
        public string Name { get { return "BackpackFullTransactionResult"; } }
        public string Description { get { return "BackpackFullTransactionResultDescription"; } }
        public IEconomyTransaction Transaction { get { return null; } }
        public bool Successful { get { return false; } }
    }

    List<ItemShopDetails> _items;

    [SerializeField] ShopBackpackViewController _backpack;
    [SerializeField] OverlapToleranceRandomClipFX _buySFX;

    CEventSlot<ItemShopDetails> _onSell = new CEventSlot<ItemShopDetails>();

    public IEventRegister<ItemShopDetails> OnSell { get { return _onSell; } }
    /// <summary>
    /// Reports zero before Reset supplies a list, so the paging maths still gives one page.
    /// </summary>
    public override int ItemsCount { get { return _items != null ? _items.Count : 0; } }

    public void Reset(List<ItemShopDetails> list)
    {
        _items = list;
        ForcePage(0);
    }

    protected override void SetItem(GameObject go, int id)
    {
        ItemShopSlot slot = go.GetComponent<ItemShopSlot>();
        slot.SetInfo(_items[id]);
    }
    protected override void InitItem(GameObject go, int id)
    {
        // Every slot sends its drop and its buy request back to this list, whichever item it shows
        // later.
        go.GetComponent<ItemShopSlot>().SetHandlers(DropAt, TryBuy);
    }
    
    public void TryBuy(ItemShopDetails info)
    {
        var party = PartyManager.Party;

        var future = AnyItemDialog.BuyItemDialog(info, _buySFX);
        // Runs when the dialog completes. Nothing is charged unless the player confirmed and the
        // economy accepts the gold transaction.
        future.OnCompletionWarning = (bool buy, float delay) =>
        {
            if(buy)
            {
                ITransactionResult transaction = party.Economy.Make(new GoldTransaction(info.Price));
                if(transaction.Successful)
                {
                    Backpack.Instance.GiveItem(info.Item);
                    Backpack.Instance.Save();          
                    _onSell.Trigger(info);
                    _buySFX.PlayUnrepeated(transform ,null, 0);
                }
            }
        };
    }
    
    ITransactionResult Buy(ItemShopDetails info)
    {
        IVikingParty party = PartyManager.Party;

        // Checked before the economy, so a full backpack never costs gold.
        if (Backpack.Instance.IsFull)
        {
            return new BackpackFullTransactionResult();
        }

        GoldTransaction transactionSpec = new GoldTransaction(info.Price);
        ITransactionResult transaction = party.Economy.Make(transactionSpec);
        if (transaction.Successful)
        {
            Backpack.Instance.GiveItem(info.Item);
            Backpack.Instance.Save();
            _onSell.Trigger(info);
        }
        Debug.Log("Backpack Count:"+Backpack.Instance.Count);
        Debug.Log("Backpack IsFull:"+Backpack.Instance.IsFull);
        Debug.Log("Backpack OpenSlots:"+Backpack.Instance.OpenSlots);
        Debug.Log("Backpack Locks:"+Backpack.Locks);
        return transaction;
    }

    void DropAt(Vector2 pos, ItemShopSlot itemShopSlot, Action releaser)
    {
        ItemShopDetails info = itemShopSlot.Info;

        Camera camera = Camera.main;
        Ray ray = camera.ScreenPointToRay(pos);
        RaycastHit hitInfo;
        
        if (Physics.Raycast(ray, out hitInfo))
        {
            // Only a hit on one of the backpack's slot colliders counts as a purchase. Any other
            // hit, or a miss, just releases the slot.
            if (_backpack.Slots.IndexOf(hitInfo.collider) != -1)
            {
                // try purchase
                ITransactionResult transaction = Buy(info);
                if (!transaction.Successful)
                {
                    // On failure the release waits for the message dialog to finish, and the early
                    // return keeps releaser from running twice.
                    IDelayedFuture future = DialogService.Message("GR<>" + transaction.Description , transaction.Name);
                    future.OnCompletionWarning = delegate (float delay)
                    {
                        releaser();
                    };
                    return;
                }
            }
        }
        releaser();
    }
}
