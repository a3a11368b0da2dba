/*
 * One upgrade slot in the shop: SetInfo shows the upgrade's icon and price. The drop and buy
 * handlers from SetHandlers, which ShopUpgradesList wires to DropAt and TryBuy, receive this slot
 * or its info. Neither action does anything until handlers are set.
 */
using UnityEngine;

public class UpgradeShopSlot : ShopSlot
{
    [SerializeField] private SpriteRenderer             _sprite;
    private UpgradeShopDetails _info;
    private System.Action<Vector2, UpgradeShopSlot, System.Action> _dropAction;
    private System.Action<UpgradeShopDetails> _buyAction;

    public UpgradeShopDetails Info {
        get { return _info; }
    }

    public void SetHandlers(
        System.Action<Vector2, UpgradeShopSlot, System.Action> drop,
        System.Action<UpgradeShopDetails> buy
    ) {
        _dropAction = drop;
        _buyAction  = buy;
    }

    public void SetInfo(UpgradeShopDetails info) {
        _info           = info;
        _sprite.sprite  = SpriteIconMananger.GetUpgrade (info.Upgrade);
        SetPrice (info.Price);
    }

    protected override void OnMagnetDrop(Vector2 pos, System.Action releaser) {
        if (_dropAction != null) {
            _dropAction(pos, this, releaser);
        }
    }

    public void TryBuy() {
        if (_buyAction != null) {
            _buyAction(_info);
        }
    }
}
