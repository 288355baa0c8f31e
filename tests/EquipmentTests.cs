/*
 * Drives the equipment screen from the lobby by taps and checks both the on-screen labels and the
 * User fields behind them. Open walks the lobby button, a main tab and then a sub tab. Icons reads
 * the grid children's names in sibling order, so a test can see which items a tab lists and how
 * they are ordered. Every test calls Lobby() before Open, and the paths built from Main and Grid
 * only resolve once the view is open.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EquipmentTests
{
    const string Main = View + "/MainItemGroup";
    const string Grid = Main + "/ItemIconScrollView/ItemIconGrid";

    /// <summary>
    /// The HelpItem tab lays its items out under HelpItemGroup rather than MainItemGroup, so no sub
    /// tab is tapped for it.
    /// </summary>
    static void Open(string tab = "Rifle", string subTab = "Standard")
    {
        Tap("UIRoot/MainLobby/EquipmentButton");
        Tap(View + "/MainTabs/" + tab);
        if (tab != "HelpItem")
            Tap(Main + "/SubTabs/" + subTab);
    }

    /// <summary>
    /// Names are joined in child order. For example, "1,0" after equipping item 1 means the
    /// equipped icon now comes first.
    /// </summary>
    static string Icons()
    {
        Transform grid = GameHost.Find(Grid).transform;
        return string.Join(",", Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
    }

    [Fact]
    public void BuysAndEquipsABulletThroughTheScreen()
    {
        Lobby();
        Open("Bullet");
        Assert.Equal("0,1", Icons());
        Assert.Equal("Free", Text(Main + "/BulletRemainCountLabel"));
        // The first tap on an icon selects it and fills the price and ability labels. Tapping the
        // same icon again starts the purchase, whose confirm and result popups are read by the two
        // Answer calls.
        Tap(Grid + "/1");
        Assert.Equal("1,000", Text(Main + "/DefaultBuyButton/ItemValueLabel"));
        Assert.Equal("+10%", Text(Main + "/AbilityGrid/SubWind/Value"));
        Assert.Equal("10%", Text(Main + "/AbilityGrid/SubWind/UPDiffLabel"));
        Tap(Grid + "/1");
        Assert.Equal("Buy Hollow Point?", Answer());
        Assert.Equal("The item has been bought.", Answer());
        // The 1,000 price leaves 2,000 gold, and the bought bullet's count becomes 1.
        Assert.Equal((1, 2000), (User.bulletCount[1], User.gold));
        Assert.Equal("x1", Text(Main + "/BulletRemainCountLabel"));
        Assert.Equal("2,000", Text(View + "/UserGoldLabel"));

        Tap(Main + "/DefaultUseButton");
        Assert.Equal(1, User.currentBulletIndex);
        Assert.Equal("1,0", Icons());
        Assert.Equal("Equipped", Text(Main + "/DefaultUseButton/Label"));
        Assert.False(Enabled(Main + "/DefaultUseButton"));

        Tap(View + "/AbilityInfoButton");
        Tap(View + "/AbilityHelpInfoPopup/CloseButton");
        Assert.False(Shown(View + "/AbilityHelpInfoPopup"));
        // Gold is changed directly rather than through the screen. The lobby label must therefore
        // be refreshed from User when the view closes, not carried over from the screen's own
        // label.
        User.gold = 1234;
        Tap(View + "/CloseButton");
        Assert.False(Shown(View));
        Assert.Equal("1,234", Text("UIRoot/MainLobby/GoldLabel"));
    }

    [Fact]
    public void SubTabsFilterByPriceAndOwnership()
    {
        Lobby();
        Open("Rifle", "Premium");
        // At the starting level, Premium lists items 2 and 3, and the rifle buy button is disabled
        // with a LV.5 requirement and a cash price icon.
        Assert.Equal("2,3", Icons());
        Assert.Equal("LV.5", Text(Main + "/RifleBuyButton/LimitedLabel"));
        Assert.False(Enabled(Main + "/RifleBuyButton"));
        Assert.Equal("cash", Sprite(Main + "/RifleBuyButton/ItemValueLabel/Icon"));
        Tap(Main + "/SubTabs/Owned");
        Assert.Equal("0", Icons());
        Tap(View + "/MainTabs/Gear");
        Assert.Equal("0,1", Icons());
        Tap(Grid + "/1");
        Assert.False(Enabled(Main + "/DefaultBuyButton"));
    }

    [Fact]
    public void TooLittleGoldOrCashOffersTheirShopTab()
    {
        Lobby();
        // Gold and cash are set below the prices. Level 5 clears the LV.5 gate, so only the
        // missing money stops the purchase.
        User.gold = 100;
        User.cash = 10;
        User.level = 5;
        Open();
        Tap(Grid + "/1");
        Tap(Main + "/RifleBuyButton");
        Assert.Equal("You don't have enough gold. Go to the shop?", Answer());
        Assert.True(Shown(Shop + "/_Gold/SelectedBG"));
        // Buying the first charge item costs the 10 cash and adds 5,000 gold: 100 + 5,000 = 5,100
        // gold and 0 cash.
        Tap(Shop + "/ScrollView/ItemGrid/ChargeItemContainer(Clone)#1/BuyButton");
        Answer();
        Answer();
        Tap(Shop + "/CloseButton");
        Assert.Equal(("5,100", "0"), (Text(View + "/UserGoldLabel"), Text(View + "/UserCashLabel")));

        // Premium rifles are priced in cash, and cash is now 0. The refusal therefore points to
        // the shop's _Dia tab and leaves both balances untouched.
        Tap(Main + "/SubTabs/Premium");
        Tap(Main + "/RifleBuyButton");
        Assert.Equal("You don't have enough cash. Go to the shop?", Answer());
        Assert.True(Shown("UIRoot/CenterPopupAttachUI/ChargeShopContainer(Clone)/_Dia/SelectedBG"));
        Assert.Equal((5100, 0), (User.gold, User.cash));
    }

    [Fact]
    public void RepairPriceFollowsTheMissingDurabilityAndFreeRiflesDontRepair()
    {
        Lobby();
        // A durability of -1 marks an unowned rifle (see MultiplayerModesRefuseBuying), so these
        // values give the user rifles 1 and 2 in worn states.
        User.riffleDurability[1] = 40;
        User.riffleDurability[2] = 70;
        User.level = 5;
        Open();
        // Rifle 0 is free, so it shows "Free" and has nothing to repair.
        Assert.Equal("Free", Text(Main + "/RepairButton/FreeValue"));
        Assert.False(Enabled(Main + "/RepairButton"));

        Tap(Grid + "/1");
        Assert.Equal("40%", Text(Main + "/RepairButton/DurabilityLabel"));
        // 40% durability leaves 60 points missing, priced at 600 gold. Repairing takes gold from
        // 3,000 to 2,400 and durability back to 100.
        Assert.Equal("600", Text(Main + "/RepairButton/Value"));
        Tap(Main + "/RepairButton");
        Assert.Equal("Repair this rifle?", Answer());
        Assert.Equal("The rifle has been repaired.", Answer());
        Assert.Equal((100, 2400), (User.riffleDurability[1], User.gold));

        // Turning auto repair on disables the manual button. The second tap turns it off again
        // before the next checks.
        Tap(Main + "/AutoRepairButton");
        Assert.True(User.isAutoRepair);
        Assert.False(Enabled(Main + "/RepairButton"));
        Tap(Main + "/AutoRepairButton");

        Tap(Main + "/SubTabs/Owned");
        // Rifle 2 is at 70%, so its 30 missing points cost 30, priced in cash.
        Tap(Grid + "/2");
        Assert.Equal("30", Text(Main + "/RepairButton/Value"));
        Assert.Equal("cash", Sprite(Main + "/RepairButton/Value/UpBG"));
    }

    [Fact]
    public void PackageItemOpensThePackageShopAndItsPurchaseRefreshesTheIcons()
    {
        Lobby();
        NextLobby(false);
        Open("Rifle", "Premium");
        Tap(Grid + "/3");
        // Item 3 is sold as a package. Its buy button opens the package shop rather than buying,
        // and the "today no show" toggle is hidden when the shop is opened this way.
        Assert.True(Shown(Main + "/RifleBuyButton/PackageLabel"));
        Tap(Main + "/RifleBuyButton");
        Assert.True(Shown(Packages));
        Assert.False(Shown(Packages + "/TodayNoShow"));

        // With Pays set, the store purchase succeeds. Afterwards the grid marks item 3 as owned
        // and offers the use button.
        EasyMobile.InAppPurchasing.Pays = true;
        Tap(Packages + "/ScrollView/ItemGrid/PackageItemContainer(Clone)#1/BuyButton");
        Answer();
        Assert.True(Shown(Grid + "/3/HaveMark"));
        Assert.True(Shown(Main + "/RifleUseButton"));
    }

    [Fact]
    public void MultiplayerModesRefuseBuying()
    {
        Lobby();
        GameManager.Instance.gamePlayMode = GamePlayMode.Multi1;
        Open();
        Tap(Grid + "/1");
        Tap(Main + "/RifleBuyButton");
        Assert.Equal("Items can't be bought during a multiplayer match.", Answer());
        // The refused purchase leaves rifle 1 at -1, still unowned.
        Assert.Equal(-1, User.riffleDurability[1]);
    }

    [Fact]
    public void HelpItemsShowTheirCountAndBuyingAddsToIt()
    {
        Lobby();
        Open("HelpItem");
        const string Help = View + "/HelpItemGroup";
        Assert.Equal("Removes the wind for one shot.", Text(Help + "/HelpItemDescLabel"));
        Assert.Equal("0", Text(Help + "/HelpItemRemainCountLabel"));
        Tap(Help + "/HelpItemBuyButton");
        Assert.Equal("Buy Wind Breaker?", Answer());
        Answer();
        Assert.Equal("1", Text(Help + "/HelpItemRemainCountLabel"));
        // Wind Breaker costs 500 gold: 3,000 becomes 2,500, and the count shown on screen follows
        // noWindItemCount.
        Assert.Equal((1, 2500), (User.noWindItemCount, User.gold));
        Tap(Help + "/HelpItemGrid/1");
        // The next help item is priced in cash at 5.
        Assert.Equal("5", Text(Help + "/HelpItemBuyButton/ItemValueLabel"));
        Assert.Equal("cash", Sprite(Help + "/HelpItemBuyButton/ItemValueLabel/Icon"));
    }
}
