/*
 * Shop slot for one item. SetInfo shows the item's icon and price, and drops or buy requests go to
 * handlers set through SetHandlers. Nothing happens while a handler is unset.
 */
using UnityEngine;
using System;

public class ItemShopSlot : ShopSlot
{
    [SerializeField]
    private SpriteRenderer _sprite;
    private ItemShopDetails _info;

    private System.Action<Vector2, ItemShopSlot, System.Action> _dropAction;
    private System.Action<ItemShopDetails> _buyAction;

    public ItemShopDetails Info { get { return _info; } }

    public void SetHandlers(System.Action<Vector2, ItemShopSlot, System.Action> drop, System.Action<ItemShopDetails> buy)
    {
        _dropAction = drop;
        _buyAction = buy;
    }

    public void SetInfo(ItemShopDetails info)
    {
        _info = info;
        _sprite.sprite = SpriteIconMananger.GetItem(info.Item);

        SetPrice(info.Price);
    }

    /// <summary>
    /// Passes this slot and the releaser callback on to the drop handler along with the drop
    /// position.
    /// </summary>
    protected override void OnMagnetDrop(Vector2 pos, Action releaser)
    {
        if (_dropAction != null)
            _dropAction(pos, this, releaser);
    }

    public void TryBuy()
    {
        if (_buyAction != null)
            _buyAction(_info);
    }
}
