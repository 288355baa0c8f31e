/// <summary>
/// A cross-promoted game's banner: where its store page is.
/// </summary>
public class CrossMainBannerData
{
    public string market_google_url;
}
