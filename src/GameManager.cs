using UnityEngine;

/// <summary>
/// State kept across scenes: the play mode and the cross-promotion banner.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public GamePlayMode gamePlayMode;

    public string crossPromotionBannerImage_url = "";
    public string crossPromotionBannerLink_url;
    public bool crossPromotionBannerShowed;
    public Texture2D crossPromotionBannerImage;
}
