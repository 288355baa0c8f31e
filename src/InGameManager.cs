using UnityEngine;

/// <summary>
/// The in-game screen's parts the shops use: its loading panel, popup anchor and bullet count.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public GameObject loadingTopPanel;
    public GameObject uiPopupCenterPanel;
    public UILabel bulletRemainCountLabel;

    private void Awake()
    {
        Common.InGameManager = this;
    }

    public void RefreshBulletRemainCount()
    {
        bulletRemainCountLabel.text = Common.mainUserInfo.bulletCount[Common.mainUserInfo.currentBulletIndex].ToString();
    }
}
