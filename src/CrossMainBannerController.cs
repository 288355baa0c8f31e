/*
 * Keeps the cross-promotion banner hidden: UpdateCrossMainBannerRandom deactivates it and then
 * waits briefly, while OnClickBanner opens crossMainBannerData's store URL.
 */
using System.Collections;
using UnityEngine;

public class CrossMainBannerController : MonoBehaviour
{
    private CrossMainBannerData crossMainBannerData = new CrossMainBannerData();

    public UISprite icon;

    public UILabel titleLabel_1;

    public UILabel titleLabel_2;

    public UILabel titleLabel_3;

    // Use this for initialization
    private void Awake()
    {
        // Starts with empty data; OnClickBanner opens its store URL.
        crossMainBannerData = new CrossMainBannerData();
    }

    /// <summary>
    /// Must be run with StartCoroutine; its only effect is hiding the banner.
    /// </summary>
    public IEnumerator UpdateCrossMainBannerRandom()
    {
        gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
    }

    public void OnClickBanner()
    {
        Application.OpenURL(crossMainBannerData.market_google_url);
    }
}
