/*
 * Runs a shop dialog with two lists, items and upgrades, switched by _tab, each paired with a
 * TabView that fades its tab between a selected and an unselected color. SetShop fills both lists,
 * opens the items tab and hands the shop to the seller figure. Purchases raised by either list
 * reach the seller as the bought thing's name, and closing the dialog closes the visible list and
 * makes the seller quit.
 */
using System;
using UnityEngine;

[Serializable]
public class TabView
{
    [SerializeField] private tk2dBaseSprite   _bkg;
    [SerializeField] private tk2dTextMesh     _label;
    /// <summary>
    /// Seconds a color fade lasts. With 0 the fade never starts, because Update runs only while the
    /// accumulated time is below this, so only ForceActivity would set colors.
    /// </summary>
    [SerializeField] private float            _transitionTime = 0.2f;
    private Color _initialColor;
    private Color _desiredColor;
    private Color _currentColor;
    private float _accTime;
    private bool  _active;

    private static Color SELECTED_COLOR   = Color.white;
    private static Color UNSELECTED_COLOR = new Color(0.5f, 0.5f, 0.5f);

    private void ChangeColor(Color color) {
        // Starting from the current color rather than the old target lets a fade reversed halfway
        // continue from the color it had reached.
        _initialColor = _currentColor;
        _desiredColor = color;
        _accTime      = 0;
    }

    public void ForceActivity(bool active) {
        _active = active;
        Color color = _active ? SELECTED_COLOR : UNSELECTED_COLOR;
        
        _initialColor = color;
        _desiredColor = color;
        _currentColor = color;
        // Setting the accumulated time to the full duration marks the fade as finished, so Update
        // leaves the color alone.
        _accTime      = _transitionTime;
        
        SetColor(   color);
    }

    public void SetActivity(bool active) {
        if (_active != active) {
            _active = active;
            ChangeColor(_active ? SELECTED_COLOR : UNSELECTED_COLOR);
        }
    }
    
    public void Update(float delta) {
        if (_accTime < _transitionTime) {
            _accTime += delta;
            if (_accTime >= _transitionTime) {
                _accTime = _transitionTime;
            }
            // Example: with a 0.2 s fade and 0.05 s frames the blend factor goes 0.25, 0.5, 0.75,
            // 1. The clamp above keeps a long frame from pushing it past 1.
            _currentColor = Color.Lerp(_initialColor, _desiredColor, _accTime / _transitionTime);
            SetColor(_currentColor);
        }
    }

    private void SetColor(Color color) {
        _bkg.color   = color;
        _label.color = color;
    }
}

public class ShopPopUp : MessageDialog
{
    private int _tab;
    [SerializeField] private ShopItemList             _items;
    [SerializeField] private ShopUpgradesList         _upgrades;

    [SerializeField] private TabView                  _itemsTab;
    [SerializeField] private TabView                  _upgradesTab;
    [SerializeField] private ShopFigureController     _seller;

    public void NextPage() { Current.NextPage(); }
    public void PreviousPage() { Current.PreviousPage(); }

    public IItemList Current {
        // 0 means the items list and 1 the upgrades list; any other value falls back to items.
        get { return _tab == 1 ? (IItemList) _upgrades : _items; }
    }

    private void Awake() {
        OnClose.Register(OnCloseEvent);
        _items.OnSell.Register(NotifyItemBuy);
        _upgrades.OnSell.Register(NotifyUpgradeBuy);
    }

    private void OnCloseEvent() {
        Current.Close();
        _seller.Quit();
    }

    public void NotifyItemBuy(ItemShopDetails info) {
        NotifyBuy(info.Item.ToString());
    }

    public void NotifyUpgradeBuy(UpgradeShopDetails info) {
        NotifyBuy(info.Upgrade.ToString());
    }

    public void NotifyBuy(string itemName) {
        _seller.SetBuyResponse(itemName);
    }
    
    public void ItemsTab() {
        _tab = 0;
        _items.Show();
        _upgrades.Hide();
        _itemsTab.SetActivity(true);
        _upgradesTab.SetActivity(false);
        _seller.SetSellActivity(true);
    }

    public void UpgradesTab() {
        _tab = 1;
        _items.Hide();
        _upgrades.Show();
        _itemsTab.SetActivity(false);
        _upgradesTab.SetActivity(true);
        _seller.SetSellActivity(false);
    }

    private void Update() {
        // Unscaled time keeps the tab fades running while the game's time scale is zero.
        float delta = Time.unscaledDeltaTime;
        _itemsTab.Update(delta);
        _upgradesTab.Update(delta);
    }

    public void SetShop(ShopInstance shop) {
        _items  .Reset(shop.Items);
        _upgrades.Reset(shop.Upgrades);
        ItemsTab();
        // ItemsTab fades the upgrades tab only when its state changes, and it starts unselected,
        // so this applies its unselected color at once.
        _upgradesTab.ForceActivity(false);
        _seller.SetShop(shop);
    }

    private void OnDrawGizmos() {
        _items.OnDrawGizmos();
    }
}
