// Stand-in for Google Mobile Ads (the banner): nothing is fetched; the banner only records
// whether it is shown.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public readonly string adUnitId;
        public bool IsShown { get; private set; }

        public BannerView(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        // A loaded banner shows itself, as in the SDK.
        public void LoadAd()
        {
            IsShown = true;
            Debug.Log("BannerView " + adUnitId + " shown");
        }

        public void Hide()
        {
            IsShown = false;
            Debug.Log("BannerView " + adUnitId + " hidden");
        }
    }
}
