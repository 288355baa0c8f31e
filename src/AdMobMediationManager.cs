using GoogleMobileAds.Api;

/// <summary>
/// The lobby's ad banner, shown unless the user bought no-ads.
/// </summary>
public class AdMobMediationManager : Singleton<AdMobMediationManager>
{
    private const string BannerAdUnitId = "lobby_banner";

    public BannerView bannerView;

    public void Initialize()
    {
        if (Common.mainUserInfo.isNoAd)
            return;

        bannerView = new BannerView(BannerAdUnitId);
        bannerView.LoadAd();
    }

    public void HideBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }
}
