using UnityEngine;

/// <summary>
/// One help item icon in the equipment screen's list, named after its item's index.
/// </summary>
public class HelpItemContainer : MonoBehaviour
{
    public HelpItemData helpItemData;

    public UISprite iconSprite;

    public void SetHelpItemData(HelpItemData helpItemData)
    {
        this.helpItemData = helpItemData;
        gameObject.name = helpItemData.index.ToString();
        iconSprite.spriteName = helpItemData.prefName;
    }
}
