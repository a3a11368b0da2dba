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

    [Fact]
    public void HiringFromTheTavernPaysTheEvaluatedPriceGrowsThePoolAndSavesTheStock()
    {
        TavernInstance tavern = Tavern;
        List<TavernInstance.TaverVikingData> stock = tavern.List();
        Assert.Equal(3, stock.Count);
        Assert.Equal(stock, tavern.List());
        Party.Economy.GiveGold(2500);

        TavernInstance.TaverVikingData offer = stock[0];
        IVikingData data = offer.CreateData();
        IEconomyTransaction price = CStore.Evaluate(Party, data);
        Assert.True(Party.Economy.Make(price).Successful);
        Party.AddVikingToPool(data);
        Assert.True(tavern.RemoveViking(offer));

        Assert.True(price.GoldPrice >= 500);
        Assert.Equal(2500ul - price.GoldPrice, Party.Economy.Gold);
        Assert.Equal(3, Party.Pool.Count);
        Assert.Equal(data.Name, Party.Pool[2].Name);
        Assert.Equal(offer.Trait, Party.Pool[2].TraitType);
        Assert.Equal(stock.Skip(1), tavern.List());
    }

    [Fact]
    public void TavernStockIsKeptUntilNineOClockAndRenewedAfter()
    {
        TavernInstance tavern = Tavern;
        tavern.RemoveViking(tavern.List()[0]);
        string path = TavernInstance.TAVERN_DATA_PATH + "/" + tavern.name + ".svd";
        TavernInstance.TavernStock stock = PersistencyAdapter.Current.Load<TavernInstance.TavernStock>(path);
        DateTime day = DateTime.Today.AddDays(-3);

        stock.Begin = day.AddHours(8.5);
        PersistencyAdapter.Current.Save(path, stock);
        Assert.Equal(day.AddHours(9), tavern.NextRestock);

        stock.Begin = day.AddHours(9);
        PersistencyAdapter.Current.Save(path, stock);
        Assert.Equal(day.AddDays(1).AddHours(9), tavern.NextRestock);

        Assert.Equal(3, tavern.List().Count);
        Assert.True(tavern.NextRestock > DateTime.Now);
    }

    [Fact]
    public void ShopItemIsBoughtIntoTheBackpackAndSoldForItsSellPrice()
    {
        ItemShopDetails offer = Shop.Items.First(i => i.Item == ItemFactory.Teleport);
        Party.Economy.GiveGold(1000);

        Assert.True(Party.Economy.Make(new GoldTransaction(offer.Price)).Successful);
        Backpack.Instance.GiveItem(offer.Item);
        Backpack.Instance.Save();
        Assert.Equal(1000ul - offer.Price, Party.Economy.Gold);

        Backpack.ResetDefaultStub();
        Assert.Same(offer.Item, Backpack.Instance.GetItem(0));
        Backpack.Instance.SellItem(0);
        Assert.Equal(1000ul - offer.Price + offer.Item.SellPrice, Party.Economy.Gold);
        Assert.True(Backpack.Instance.IsEmpty);
    }

    [Fact]
    public void FullBackpackTurnsANewItemIntoGold()
    {
        IBackPack backpack = Backpack.Instance;
        for (int i = 0; i < 3; i++)
        {
            Assert.True(backpack.GiveItem(ItemFactory.Salt));
        }
        Assert.True(backpack.IsFull);

        Assert.False(backpack.GiveItem(ItemFactory.Teleport));
        Assert.Equal(200ul, Party.Economy.Gold);
        Assert.False(backpack.Contains(ItemFactory.Teleport));
    }

    [Fact]
    public void ShipUpgradesBoughtInTheShopTakeEffect()
    {
        Assert.False(Party.IsOpenSlot(1));
        Assert.Equal(3, Backpack.Instance.OpenSlots);
        Assert.Equal(2500ul, Party.Economy.MaxGold);

        foreach (UpgradeShopDetails offer in Shop.Upgrades)
        {
            Party.Economy.GiveGold(offer.Price);
            Assert.False(Party.Ship.Contains(offer.Upgrade));
            Assert.True(Party.Economy.Make(new GoldTransaction(offer.Price)).Successful);
            Party.Ship.Acquire(offer.Upgrade);
            Assert.Equal(0ul, Party.Economy.Gold);
        }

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
        int life = thork.CalculateMaxLife();
        Party.Economy.GiveFuel(20);
        HatOMaticDialog.OpenNew();
        Frames(1);
        BaseDialog hatOMatic = DialogService.m_dialogs.Last();

        Click(hatOMatic, "CreateButton");
        PartyTests.Confirm();
        Assert.Equal(20ul - 6, Party.Economy.Fuel);
        Hat crafted = Assert.Single(HatManager.All);
        Assert.Equal(1, crafted.Rank);

        Click(hatOMatic, "RecycleButton");
        Frames(1);
        DialogService.m_dialogs.Last().GetComponentInChildren<HatButton>().OpenAction();
        PartyTests.Confirm();
        Assert.Equal(20ul - 6 + 1, Party.Economy.Fuel);
        Assert.Equal(0, HatManager.Count);

        Hat[] hats = { Hat.CreateNew(EHatType.BACOSMIC, 1), Hat.CreateNew(EHatType.BACOSMIC, 1), Hat.CreateNew(EHatType.BACOSMIC, 1) };
        foreach (Hat hat in hats)
        {
            HatManager.Add(hat);
        }
        PartyTests.OpenUpgrade(PartyTests.ShipScreen(), thork).OpenHatSelection();
        Frames(1);
        DialogService.m_dialogs.Last().GetComponentsInChildren<HatButton>().Single(button => button.Data == hats[1]).OpenAction();
        PartyTests.Confirm();
        Assert.Same(hats[1], HatManager.GetHat(thork));
        Assert.Equal(life + 1, thork.CalculateMaxLife());

        int price = HatManager.CombineFuelPrice(hats[0], hats[1], hats[2]);
        Assert.True(Party.Economy.Make(new FuelTransaction((uint)price)).Successful);
        Hat combined = HatManager.Combine(hats[0], hats[1], hats[2]);
        Assert.Equal(20ul - 6 + 1 - 6, Party.Economy.Fuel);
        Assert.Equal(EHatType.BACOSMIC, combined.Type);
        Assert.Equal(2, combined.Rank);
        Assert.Same(combined, HatManager.GetHat(thork));
        Assert.Equal(life + 2, thork.CalculateMaxLife());
        Assert.Equal(1, HatManager.Count);
    }

    private static void Click(BaseDialog dialog, string button)
    {
        dialog.GetComponentsInChildren<ButtonView>().Single(view => view.name == button).gameObject.SendMessage("OnClick");
    }
}
