/*
 * Checks the charge shop end to end through Play's helpers: each test starts a fresh device at the
 * lobby, taps screen paths, and answers popups in order with Answer, which returns each message
 * before pressing OK. A fresh device holds 3000 gold and 30 cash, so each expected total is that
 * base plus or minus item values. Play.Start turns store payment and cloud sign-in off, so tests
 * switch them on after Lobby.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using static Play;

public class ChargeShopTests
{
    /// <summary>
    /// The "#n" suffix names one of the cloned shop items; the gold tab shows no third one.
    /// </summary>
    const string Item = Shop + "/ScrollView/ItemGrid/ChargeItemContainer(Clone)";

    [Fact]
    public void BuysGoldWithCashThroughTheShopItem()
    {
        Lobby();
        Tap("UIRoot/MainLobby/_Gold");
        Assert.True(Shown(Shop + "/_Gold/SelectedBG"));
        Assert.False(Shown(Item + "#3"));
        Assert.Equal("5,000", Text(Item + "#1/ValueLabel"));
        Assert.Equal("10", Text(Item + "#1/PriceCashLabel"));
        Tap(Item + "#1/BuyButton");
        Assert.Equal("Buy 5,000 gold?", Answer());
        Assert.Equal("Your purchase is complete.", Answer());
        // 3000 + 5000 bought = 8000 gold, and 30 - 10 price = 20 cash.
        Assert.Equal((8000, 20), (User.gold, User.cash));
        Assert.Equal("8,000", Text(Shop + "/GoldLabel"));
        Assert.Equal("8,000", Text("UIRoot/MainLobby/GoldLabel"));
        Tap(Shop + "/CloseButton");
        Assert.False(Shown(Shop));
    }

    [Fact]
    public void TooLittleCashOffersTheCashTab()
    {
        Lobby();
        // 5 cash is below the 10-cash price of the first gold item, so the buy turns into an offer
        // of the cash tab and gold stays 3000.
        User.cash = 5;
        Tap("UIRoot/MainLobby/_Gold");
        Tap(Item + "#1/BuyButton");
        Assert.Equal("You don't have enough cash. Go to the shop?", Answer());
        Assert.True(Shown(Shop + "/_Dia/SelectedBG"));
        Assert.Equal("cash", Sprite(Item + "#1/ValueIcon"));
        Assert.Equal(3000, User.gold);
    }

    [Fact]
    public void UnpaidStoreLeavesCashAndShowsTheFailure()
    {
        Lobby();
        Tap("UIRoot/MainLobby/_Dia");
        Assert.Equal("$0.99", Text(Item + "#1/PriceInAppLabel"));
        Assert.Equal("(500 + [FFB900FF]50[-])", Text(Item + "#2/BonusValue/BonusLabel"));
        Assert.False(Shown(Item + "#1/BonusValue"));
        Tap(Item + "#2/BuyButton");
        Assert.Equal("The purchase failed.", Answer());
        Assert.Equal(30, User.cash);
        Assert.False(Shown(Shop + "/LoadingTopPanel"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PayingStoreCreditsCash(bool signedIn)
    {
        Lobby();
        // Set after Lobby, because Play.Start resets both flags to false.
        EasyMobile.InAppPurchasing.Pays = true;
        EasyMobile.GameServices.SignedIn = signedIn;
        Tap("UIRoot/MainLobby/_Dia");
        Tap(Item + "#2/BuyButton");
        Assert.Equal(signedIn ? "Your purchase is complete. \nYour progress was saved to the cloud." : "Your purchase is complete.", Answer());
        // 30 + 500 + the 50 bonus of item #2 = 580.
        Assert.Equal(580, User.cash);
        Assert.Equal("580", Text("UIRoot/MainLobby/CashLabel"));
        Assert.False(Shown(Shop + "/LoadingTopPanel"));
        if (signedIn)
            Assert.Contains("\"cash\":580", Encoding.UTF8.GetString(EasyMobile.GameServices.SavedGames.Written["UserInfo"]));
    }

    [Fact]
    public void MultiplayerModesRefuseBuying()
    {
        Lobby();
        GameManager.Instance.gamePlayMode = GamePlayMode.Multi5;
        Tap("UIRoot/MainLobby/_Gold");
        Tap(Item + "#1/BuyButton");
        // The first dialog is answered unchecked; the refusal is the second message.
        Answer();
        Assert.Equal("Items can't be bought during a multiplayer match.", Answer());
        Assert.Equal(3000, User.gold);
    }

    [Fact]
    public void KoreanDeviceShowsThePurchaseInfo()
    {
        Lobby("ko-KR");
        Tap("UIRoot/MainLobby/_Dia");
        StringWriter output = new StringWriter();
        // Captures console output so the purchase info link can be read; standard output is
        // restored before the assertion.
        Console.SetOut(output);
        Tap(Shop + "/PurchaseInfo");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("refundkr.html", output.ToString());
    }
}
