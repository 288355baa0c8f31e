/*
 * Component of the ItemIconContainer prefab that shows one item in the equipment list.
 * ResetItemIcon reads the current user and the game data for a tab and an index, and works out
 * ownership and equip state. It hands these to SetItemIcon, which renames the object and sets the
 * sprite and the two marks.
 */
using UnityEngine;

/// <summary>
/// One equipment icon in the equipment screen's list, named after its item's index.
/// </summary>
public class ItemIconContainer : MonoBehaviour
{
    public ItemData itemData;

    public UISprite iconSprite;
    public GameObject haveMark;
    public GameObject equipMark;

    public void SetItemIcon(ItemData itemData, bool isHave, bool isEquip)
    {
        this.itemData = itemData;
        // The object is named after the item's index, e.g. index 12 becomes "12".
        gameObject.name = itemData.index.ToString();
        iconSprite.spriteName = itemData.prefName;
        haveMark.SetActive(isHave);
        equipMark.SetActive(isEquip);
    }

    public void ResetItemIcon(MainMenuTab tab, int index)
    {
        UserInfo user = Common.mainUserInfo;
        GameDataBase db = GameDataBase.GetInstance();

        switch (tab)
        {
            case MainMenuTab.Rifle:
                // Ownership depends on the tab: a rifle is owned when its durability is not -1, a
                // bullet when its count is above 0, and scopes and gear by their flag. For a new
                // user, rifle durability is [100, -1, …], so index 1 shows as not owned. The
                // HelpItem tab changes nothing here.
                SetItemIcon(db.GetRifleData(index), user.riffleDurability[index] != -1, user.currentRiffleIndex == index);
                break;
            case MainMenuTab.Bullet:
                SetItemIcon(db.GetBulletData(index), user.bulletCount[index] > 0, user.currentBulletIndex == index);
                break;
            case MainMenuTab.Sights:
                SetItemIcon(db.GetScopeData(index), user.scope[index], user.currentScopeIndex == index);
                break;
            case MainMenuTab.Gear:
                SetItemIcon(db.GetArmData(index), user.arm[index], user.currentArmIndex == index);
                break;
        }
    }
}
