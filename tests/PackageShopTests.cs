/*
 * Tests the package shop popup: when the lobby opens it, what a paid or failed store purchase
 * grants, and how owned packages drop out of the list. Item builds paths to the cloned package
 * rows, numbered from #1. InAppPurchasing.Pays decides whether the store purchase succeeds.
 */
using Assets.Scripts.Util;
using UnityEngine;
using Xunit;
using static Play;

public class PackageShopTests
{
    const string Item = Packages + "/ScrollView/ItemGrid/PackageItemContainer(Clone)";

    [Fact]
    public void LobbyOpensItAfterTheFirstRunAndAPaidPackageIsGranted()
    {
        Roll(true);
        Lobby();
        // The shop is not shown at the first lobby, only after NextLobby(true).
        Assert.False(Shown(Packages));
        NextLobby(true);
        Assert.Equal("Starter Package", Text(Item + "#1/NameLabel"));
        Assert.Equal("$2.99", Text(Item + "#1/PriceLabel"));
        Assert.True(Shown(Item + "#3"));

        EasyMobile.InAppPurchasing.Pays = true;
        Tap(Item + "#1/BuyButton");
        Assert.Equal("Your purchase is complete.", Answer());
        Assert.True(User.package[0]);
        // The Starter Package grants rifle 3 at full durability, 5 of each help item and 5,000
        // gold, taking 3,000 to 8,000.
        Assert.Equal((100, 5, 5, 8000), (User.riffleDurability[3], User.noWindItemCount, User.zoomItemCount, User.gold));
        Assert.Equal("8,000", Text("UIRoot/MainLobby/GoldLabel"));
        // The bought package leaves the list, so the rows shift up: Sniper is now #1 and #3 is
        // hidden.
        Assert.Equal("Sniper Package", Text(Item + "#1/NameLabel"));
        Assert.False(Shown(Item + "#3"));
        Assert.False(Shown("UIRoot/LoadingTopPanel"));

        Tap(Item + "#2/BuyButton");
        Answer();
        // The next purchase at #2 sets isNoAd and hides the banner ad.
        Assert.True(User.isNoAd);
        Assert.False(AdMobMediationManager.Instance.bannerView.IsShown);
    }

    [Fact]
    public void TodayNoShowBlocksTheRandomOpenButNotADirectOne()
    {
        Lobby();
        NextLobby(false);
        Assert.False(Shown(Packages));
        NextLobby(true);
        // Two taps leave the stored preference at "Show". The third tap switches it again, after
        // which NextLobby(true) no longer opens the shop.
        Tap(Packages + "/TodayNoShow");
        Tap(Packages + "/TodayNoShow");
        Assert.Equal("Show", Prefs.GetString(PrefsKeys.PackageTodayNoShow, ""));
        Tap(Packages + "/TodayNoShow");
        Tap(Packages + "/CloseButton");
        NextLobby(true);
        Assert.False(Shown(Packages));
        // Opening directly through PackageShopInitialize ignores the preference and hides the
        // toggle.
        MainLobbyController._instance.packageShopContainer.PackageShopInitialize(true, true);
        Assert.True(Shown(Item + "#1"));
        Assert.False(Shown(Packages + "/TodayNoShow"));
    }

    [Fact]
    public void UnpaidStoreGrantsNothingAndOwnedPackagesAreNotSoldAgain()
    {
        Lobby();
        NextLobby(false);
        PackageShopContainer shop = MainLobbyController._instance.packageShopContainer;
        shop.PackageShopInitialize(true, true);
        Tap(Item + "#3/BuyButton");
        // Pays was never set, so the purchase fails. The package stays unowned and the banner
        // stays shown.
        Assert.Equal("The purchase failed.", Answer());
        Assert.False(User.package[2]);
        Assert.True(AdMobMediationManager.Instance.bannerView.IsShown);

        User.package[1] = true;
        Tap(Item + "#2/BuyButton");
        Assert.Equal("You already own this package.", Answer());
        Assert.Equal("No Ads Package", Text(Item + "#2/NameLabel"));
        // After a frame, the owned package's row is removed and #3 is hidden.
        Engine.Frame();
        Assert.False(Shown(Item + "#3"));

        Tap(Packages + "/CloseButton");
        User.package[0] = User.package[2] = true;
        // With every package owned, initializing shows nothing.
        shop.PackageShopInitialize(true, true);
        Assert.False(Shown(Packages));
    }
}
