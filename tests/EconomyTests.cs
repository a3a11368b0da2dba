/*
 * Exercises the economy end to end from the new player GameTest sets up: hiring at the tavern,
 * tavern prices and restocking, shop buying and selling, a full backpack, ship upgrades, refused
 * transactions and the Hat-O-Matic. Screens are built in code with Part and Set under the inactive
 * Prefabs holder, then opened through WorldShower's private methods with Call, so the game's own
 * opening code runs. Each flow clicks or sends a message, which pushes a confirmation that Confirm
 * or PartyTests.Confirm accepts, and Frames runs the frames the screens need before the party,
 * backpack and hats are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
    private static IVikingParty Party
    {
        get { return PartyManager.Party; }
    }

    private static TavernInstance Tavern
    {
        get { return Resources.Load<TavernInstance>("Data/Taverns/Act1Tavern"); }
    }

    private static ShopInstance Shop
    {
        get { return Resources.Load<ShopInstance>("Data/Shops/Act1Shop"); }
    }

    /// <summary>
    /// Accepts the dialog pushed last; the cast throws unless the preceding step really opened a
    /// ConfirmationDialog, so each call must follow the step that asks for one.
    /// </summary>
    private static void Confirm()
    {
        ((ConfirmationDialog)DialogService.m_dialogs.Last()).Confirm();
    }

    /// <summary>
    /// Builds the viking the tavern would offer for this class and trait, evaluates it against the
    /// party and keeps only the gold part of the price.
    /// </summary>
    private static uint Price(LevelRequirement.EVikingClass vikingClass, ETrait trait)
    {
        return CStore.Evaluate(Party, new TavernInstance.TaverVikingData(vikingClass, trait).CreateData()).GoldPrice;
    }

    /// <summary>
    /// Opens the tavern through WorldShower.OpenTavern, with the popup that its _tavernPopUp holds.
    /// </summary>
    private static TavernPopUp OpenTavern(TavernInstance tavern)
    {
        // Everything is built under an inactive holder, and the serialized fields are filled by
        // reflection the way the scene would fill them.
        TavernPopUp popup = Part<TavernPopUp>(Prefabs(), "TavernPopUp");
        PopupTitleController title = Part<PopupTitleController>(popup.transform, "Title");
        Set(title, "_background", Part<tk2dSlicedSprite>(title.transform, "Background"));
        Set(title, "_additiveBackground", Part<tk2dSlicedSprite>(title.transform, "Additive"));
        TavernVikingList list = new TavernVikingList();
        Set(list, "_leftButton", Arrow(popup.transform));
        Set(list, "_rightButton", Arrow(popup.transform));
        Set(popup, "_title", title);
        Set(popup, "_list", list);

        WorldShower map = new WorldShower();
        Set(map, "_tavernPopUp", popup.gameObject);
        // Call passes null and the tavern as the two arguments of WorldShower's private
        // OpenTavern.
        Call(map, "OpenTavern", null, tavern);
        // Returns the dialog OpenTavern registered, not the template built above, which stays
        // under the inactive holder.
        return (TavernPopUp)DialogService.m_dialogs.Last();
    }

    /// <summary>
    /// Opens the Act 1 shop through WorldShower.OpenShop, with the popup that its _shopPopUp holds:
    /// the item and upgrade lists, their tabs, the seller and the backpack row.
    /// </summary>
    private static ShopPopUp OpenShop()
    {
        Transform prefabs = Prefabs();
        ShopPopUp popup = Part<ShopPopUp>(prefabs, "ShopPopUp");
        ShopFigureController seller = Part<ShopFigureController>(popup.transform, "Seller");
        Set(seller, "_character", Part<Animator>(seller.transform, "Character"));
        Set(seller, "_dialogBallon", Part<Animator>(seller.transform, "Ballon"));
        Set(seller, "_dialogTextMesh", Part<tk2dTextMesh>(seller.transform, "Line"));
        OverlapToleranceRandomClipFX buySound = Part<OverlapToleranceRandomClipFX>(popup.transform, "BuySound");
        // Both lists are typed as PageableItemList so the loop below wires their arrows and buy
        // sound alike; only their slot prefabs differ.
        PageableItemList items = Part<ShopItemList>(popup.transform, "Items");
        PageableItemList upgrades = Part<ShopUpgradesList>(popup.transform, "Upgrades");
        Set(items, "_itemPrefab", Slot<ItemShopSlot>(prefabs));
        Set(upgrades, "_itemPrefab", Slot<UpgradeShopSlot>(prefabs));
        foreach (PageableItemList list in new[] { items, upgrades })
        {
            Set(list, "_leftButton", Arrow(list.transform));
            Set(list, "_rightButton", Arrow(list.transform));
            Set(list, "_buySFX", buySound);
        }
        // Each tab's background and label sit on one object named after the popup field that
        // stores the tab.
        foreach (string field in new[] { "_itemsTab", "_upgradesTab" })
        {
            TabView tab = new TabView();
            Set(tab, "_bkg", Part<tk2dSlicedSprite>(popup.transform, field));
            Set(tab, "_label", Part<tk2dTextMesh>(popup.transform, field));
            Set(popup, field, tab);
        }
        BackpackSlot cell = Part<BackpackSlot>(prefabs, "BackpackSlot");
        Set(cell, "m_emptySlotBkg", Part<SpriteRenderer>(cell.transform, "Empty").gameObject);
        Set(cell, "m_spriteIcon", Part<SpriteRenderer>(cell.transform, "Icon"));
        // The magnet is only added to the cell; nothing keeps a reference to it.
        Part<DragMagnet>(cell.transform, "Magnet");
        ShopBackpackViewController backpack = Part<ShopBackpackViewController>(popup.transform, "Backpack");
        Set(backpack, "m_itemSlotPrefab", cell.gameObject);
        Set(backpack, "_seller", seller);
        Set(popup, "_items", items);
        Set(popup, "_upgrades", upgrades);
        Set(popup, "_seller", seller);

        WorldShower map = new WorldShower();
        Set(map, "_shopPopUp", popup.gameObject);
        Call(map, "OpenShop", null, Shop);
        return (ShopPopUp)DialogService.m_dialogs.Last();
    }

    /// <summary>
    /// An inactive holder for the objects that the screens instantiate: they wake only as copies.
    /// </summary>
    private static Transform Prefabs()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    /// <summary>
    /// The slot object is named after its type, which tells the two slot prefabs apart under the
    /// same holder.
    /// </summary>
    private static GameObject Slot<T>(Transform prefabs) where T : ShopSlot
    {
        T slot = Part<T>(prefabs, typeof(T).Name);
        Set(slot, "_sprite", Part<SpriteRenderer>(slot.transform, "Icon"));
        Set(slot, "_priceLabel", Part<tk2dTextMesh>(slot.transform, "Price"));
        return slot.gameObject;
    }

    private static Animator Arrow(Transform parent)
    {
        Animator arrow = Part<Animator>(parent, "Arrow");
        arrow.gameObject.AddComponent<BoxCollider>();
        return arrow;
    }

    private static T Part<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the new object keeps its local transform rather than being
        // adjusted to the parent.
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void HiringFromTheTavernPaysTheEvaluatedPriceGrowsThePoolAndSavesTheStock()
    {
        TavernInstance tavern = Tavern;
        List<TavernInstance.TaverVikingData> offers = new List<TavernInstance.TaverVikingData>
        {
            new TavernInstance.TaverVikingData(LevelRequirement.EVikingClass.TANK, ETrait.VETERAN),
            new TavernInstance.TaverVikingData(LevelRequirement.EVikingClass.SHOOTER, ETrait.EAGER)
        };
        TavernInstance.TavernStock stock = new TavernInstance.TavernStock();
        stock.SetNewStock(offers);
        // The stock is written to the tavern's save path before the popup opens, so the tavern
        // offers exactly these two vikings in this order.
        PersistencyAdapter.Current.Save(TavernInstance.TAVERN_DATA_PATH + "/" + tavern.name + ".svd", stock);
        // From 2500 gold the asserted 1500 means hiring the veteran tank costs 1000.
        Party.Economy.GiveGold(2500);

        TavernPopUp popup = OpenTavern(tavern);
        Frames(1);
        // The first K10Button hires the first offer: the assertions check offers[0] joined the
        // two-viking pool at index 2 and only the second offer is left in stock.
        popup.GetComponentInChildren<K10Button>().gameObject.SendMessage("OnClick");
        Confirm();

        Assert.Equal(1500ul, Party.Economy.Gold);
        Assert.Equal(3, Party.Pool.Count);
        Assert.Equal(offers[0].Name, Party.Pool[2].Name);
        Assert.Equal(ETrait.VETERAN, Party.Pool[2].TraitType);
        Assert.Equal(offers.Skip(1), tavern.List());
    }

    [Fact]
    public void TavernPriceIsFiveHundredForAnyClassPlusTheTraitsShare()
    {
        // Against the rule in the name: 600 leaves an eager share of 100, 1100 a vampire share of
        // 600, and 2500 a legendary share of 2000.
        Assert.Equal(600u, Price(LevelRequirement.EVikingClass.SHOOTER, ETrait.EAGER));
        Assert.Equal(1100u, Price(LevelRequirement.EVikingClass.SNEAKY, ETrait.VAMPIRE));
        Assert.Equal(2500u, Price(LevelRequirement.EVikingClass.TANK, ETrait.LEGENDARY));
    }

    [Fact]
    public void TavernStockIsKeptUntilNineOClockAndRenewedAfter()
    {
        TavernInstance tavern = Tavern;
        // Removing an offer first means the final count of three can't come from the untouched
        // first stock.
        tavern.RemoveViking(tavern.List()[0]);
        string path = TavernInstance.TAVERN_DATA_PATH + "/" + tavern.name + ".svd";
        // The saved stock is read back and its Begin rewritten, which tests the restock time
        // without waiting.
        TavernInstance.TavernStock stock = PersistencyAdapter.Current.Load<TavernInstance.TavernStock>(path);
        DateTime day = DateTime.Today.AddDays(-3);

        // A stock begun at 8:30 is renewed at 9:00 the same day.
        stock.Begin = day.AddHours(8.5);
        PersistencyAdapter.Current.Save(path, stock);
        Assert.Equal(day.AddHours(9), tavern.NextRestock);

        // A stock begun exactly at 9:00 waits until 9:00 the next day, so the hour itself already
        // counts as after the restock.
        stock.Begin = day.AddHours(9);
        PersistencyAdapter.Current.Save(path, stock);
        Assert.Equal(day.AddDays(1).AddHours(9), tavern.NextRestock);

        // Both restock times lie days in the past, so by the time the list is read the stock holds
        // three offers and the next restock is in the future.
        Assert.Equal(3, tavern.List().Count);
        Assert.True(tavern.NextRestock > DateTime.Now);
    }

    [Fact]
    public void ShopItemIsBoughtIntoTheBackpackAndSoldForItsSellPrice()
    {
        ItemShopDetails offer = Shop.Items.First(i => i.Item == ItemFactory.Teleport);
        Party.Economy.GiveGold(1000);
        ShopPopUp popup = OpenShop();
        Frames(1);

        // TryBuy on the slot showing the Teleport asks for a confirmation, which Confirm accepts.
        popup.GetComponentsInChildren<ItemShopSlot>().First(s => s.Info.Item == offer.Item).TryBuy();
        Confirm();
        Assert.Equal(1000ul - offer.Price, Party.Economy.Gold);
        // The backpack stub is reset before each check, as the level-flow tests do when they
        // simulate a restart, so the checks read the backpack Backpack.Instance hands out
        // afterward.
        Backpack.ResetDefaultStub();
        Assert.Same(offer.Item, Backpack.Instance.GetItem(0));

        // Opening the slot's details leads to a confirmation that sells the item: gold ends at
        // 1000 minus the price plus the item's sell price.
        popup.GetComponentInChildren<BackpackSlot>().gameObject.SendMessage("OpenDetails");
        Confirm();
        Assert.Equal(1000ul - offer.Price + offer.Item.SellPrice, Party.Economy.Gold);
        Backpack.ResetDefaultStub();
        Assert.True(Backpack.Instance.IsEmpty);
    }

    [Fact]
    public void FullBackpackTurnsANewItemIntoGold()
    {
        // A new player has three open backpack slots, as the upgrade test asserts, so three Salts
        // fill it.
        IBackPack backpack = Backpack.Instance;
        for (int i = 0; i < 3; i++)
        {
            Assert.True(backpack.GiveItem(ItemFactory.Salt));
        }
        Assert.True(backpack.IsFull);

        // A new player starts with no gold, so the asserted 200 comes from the refused Teleport
        // alone, which is not stored.
        Assert.False(backpack.GiveItem(ItemFactory.Teleport));
        Assert.Equal(200ul, Party.Economy.Gold);
        Assert.False(backpack.Contains(ItemFactory.Teleport));
    }

    [Fact]
    public void ShipUpgradesBoughtInTheShopTakeEffect()
    {
        // The starting values the upgrades must change: slot 1 closed, three backpack slots and a
        // 2500 gold cap.
        Assert.False(Party.IsOpenSlot(1));
        Assert.Equal(3, Backpack.Instance.OpenSlots);
        Assert.Equal(2500ul, Party.Economy.MaxGold);

        ShopPopUp popup = OpenShop();
        popup.UpgradesTab();
        Frames(1);
        // Each upgrade gets exactly its price, so zero gold after each confirmation shows it cost
        // that; this relies on the first slot shown being the next upgrade in Shop.Upgrades order.
        foreach (UpgradeShopDetails offer in Shop.Upgrades)
        {
            Party.Economy.GiveGold(offer.Price);
            popup.GetComponentInChildren<UpgradeShopSlot>().TryBuy();
            Confirm();
            Assert.Equal(0ul, Party.Economy.Gold);
        }
        Frames(1);

        // With every upgrade bought the list shows no slot, and each effect is checked: slot 1
        // open, four backpack slots, a 5000 cap, the XP bonus and the Hat-O-Matic on the ship.
        Assert.Null(popup.GetComponentInChildren<UpgradeShopSlot>());
        Assert.True(Party.IsOpenSlot(1));
        Assert.Equal(4, Backpack.Instance.OpenSlots);
        Assert.Equal(5000ul, Party.Economy.MaxGold);
        Assert.Equal(1f, Party.Ship.XpBonus);
        Assert.Contains(ShipUpgradeFactory.HatOMatic, Party.Ship.Upgrades);
    }

    [Fact]
    public void TransactionsFailWithoutGoldOrFuelAndTakeNothing()
    {
        IEconomy economy = Party.Economy;
        // With 2000 gold and 2 fuel, the 2500 legendary tank, 3 fuel and the mixed transaction
        // each fail with their own result name, leaving gold, fuel and pool as they were.
        economy.GiveGold(2000);
        economy.GiveFuel(2);
        IVikingData legend = CStore.Tank("Legend", VikingColors.RandomColors, ETrait.LEGENDARY);

        Assert.Equal("InsulficientGoldTransactionResult", economy.Make(CStore.Evaluate(Party, legend)).Name);
        Assert.Equal("InsulficientFuelTransactionResult", economy.Make(new FuelTransaction(3)).Name);
        Assert.Equal("InsulficientFundsTransactionResult", economy.Make(new GoldAndFuelTransaction(2001, 3)).Name);
        Assert.Equal(2000ul, economy.Gold);
        Assert.Equal(2ul, economy.Fuel);
        Assert.False(Party.BuyViking(legend).Successful);
        Assert.Equal(2, Party.Pool.Count);

        // 2000 plus 1000 stops at the 2500 cap, which is exactly the legend's price, so buying it
        // succeeds and leaves zero.
        economy.GiveGold(1000);
        Assert.Equal(2500ul, economy.Gold);
        Assert.True(Party.BuyViking(legend).Successful);
        Assert.Equal(0ul, economy.Gold);
        Assert.Equal(ETrait.LEGENDARY, Party.Pool[2].TraitType);
    }

    [Fact]
    public void HatOMaticCraftsRecyclesEquipsAndCombinesHats()
    {
        IVikingData thork = Party.GetVikingData(2);
        // Max life is taken before any hat, so the +1 and +2 below are what a worn rank-1 and
        // rank-2 hat add.
        int life = thork.CalculateMaxLife();
        Party.Economy.GiveFuel(20);
        HatOMaticDialog.OpenNew();
        Frames(1);
        BaseDialog hatOMatic = DialogService.m_dialogs.Last();

        // Crafting costs 6 fuel, 20 to 14, and yields one rank-1 hat.
        Click(hatOMatic, "CreateButton");
        PartyTests.Confirm();
        Assert.Equal(20ul - 6, Party.Economy.Fuel);
        Hat crafted = Assert.Single(HatManager.All);
        Assert.Equal(1, crafted.Rank);

        Click(hatOMatic, "RecycleButton");
        Frames(1);
        // Recycling the only hat returns 1 fuel, 14 to 15, and empties the hat list.
        DialogService.m_dialogs.Last().GetComponentInChildren<HatButton>().OpenAction();
        PartyTests.Confirm();
        Assert.Equal(20ul - 6 + 1, Party.Economy.Fuel);
        Assert.Equal(0, HatManager.Count);

        Hat[] hats = { Hat.CreateNew(EHatType.BACOSMIC, 1), Hat.CreateNew(EHatType.BACOSMIC, 1), Hat.CreateNew(EHatType.BACOSMIC, 1) };
        foreach (Hat hat in hats)
        {
            HatManager.Add(hat);
        }
        PartyTests.OpenUpgrade(PartyTests.ShipScreen(), thork).GetComponentInChildren<HatButton>().gameObject.SendMessage("OnClick");
        Frames(1);
        Pick(hats[1]);
        Assert.Same(hats[1], HatManager.GetHat(thork));
        Assert.Equal(life + 1, thork.CalculateMaxLife());

        // Spending 10 leaves 5 fuel, too little for the combine tried next, which must leave three
        // hats and the fuel unchanged.
        Party.Economy.Make(new FuelTransaction(10));
        Click(hatOMatic, "CombineButton");
        Frames(2);
        BaseDialog combine = DialogService.m_dialogs.OfType<HatCombineDialog>().Single();
        // hats[1] is the one Thork wears, and picking it needs one more confirmation than Pick
        // gives.
        Pick(hats[1]);
        PartyTests.Confirm();
        Pick(hats[0]);
        Pick(hats[2]);
        Click(combine, "CombineButton");
        Assert.Equal(20ul - 6 + 1 - 10, Party.Economy.Fuel);
        Assert.Equal(3, HatManager.Count);

        // With 15 fuel the same combine costs 6, leaving 9, and makes one rank-2 hat that Thork
        // still wears.
        Party.Economy.GiveFuel(10);
        Click(combine, "CombineButton");
        Assert.Equal(20ul - 6 + 1 - 6, Party.Economy.Fuel);
        Hat combined = Assert.Single(HatManager.All);
        Assert.Equal(EHatType.BACOSMIC, combined.Type);
        Assert.Equal(2, combined.Rank);
        Assert.Same(combined, HatManager.GetHat(thork));
        Assert.Equal(life + 2, thork.CalculateMaxLife());
    }

    /// <summary>Taps a hat in the open selection dialog and confirms the choice.</summary>
    private static void Pick(Hat hat)
    {
        // Single fails the test unless exactly one button in the top dialog shows this hat.
        DialogService.m_dialogs.Last().GetComponentsInChildren<HatButton>().Single(button => button.Data == hat).gameObject.SendMessage("OnClick");
        PartyTests.Confirm();
    }

    private static void Click(BaseDialog dialog, string button)
    {
        // Buttons are found by object name; Single requires exactly one ButtonView with that name
        // in the dialog.
        dialog.GetComponentsInChildren<ButtonView>().Single(view => view.name == button).gameObject.SendMessage("OnClick");
    }
}
