/*
 * Holds the player's level, money, owned items and equipped items, and writes itself to Prefs as
 * JSON through SaveData after each change. LoadData either copies a saved copy into this object or
 * starts a new user sized to GameDataBase's tables, so GameDataBase.LoadData must run first. The
 * item arrays are indexed by item index: riffleDurability uses -1 for not owned, bulletCount
 * counts bullets, and scope and arm are ownership flags. BuyItem charges the price, then grants
 * the item through BuyPackageItem, which saves.
 */
using System;
using System.Reflection;
using Assets.Scripts.Util;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

/// <summary>
/// The player's progress, saved as JSON in Prefs after every change.
/// </summary>
public class UserInfo
{
    public int level;
    public int gold;
    public int cash;
    public DateTime dailyRewardItemDate = DateTime.MinValue;
    public int dailyRewardItemContCount;
    public int zoomItemCount;
    public int noWindItemCount;
    public ObscuredString countryCode = "";
    public bool[] package;
    public int[] riffleDurability;
    public int[] bulletCount;
    public bool[] scope;
    public bool[] arm;
    public bool isAutoRepair;
    public bool isNoAd;
    public int currentRiffleIndex;
    public int currentBulletIndex;
    public int currentScopeIndex;
    public int currentArmIndex;

    /// <summary>
    /// These LitJson conversions are registered before UserInfo is first used, so ToJson and
    /// ToObject can handle countryCode by reading and writing it as a string.
    /// </summary>
    static UserInfo()
    {
        // The country code is saved as a plain string.
        JsonMapper.RegisterExporter<ObscuredString>((value, writer) => writer.Write((string)value));
        JsonMapper.RegisterImporter<string, ObscuredString>(value => value);
    }

    public void SetUserGold(int delta, string reason)
    {
        // A negative delta spends; each call saves at once.
        gold += delta;
        SaveData();
    }

    public void SetUserCash(int delta, string reason)
    {
        cash += delta;
        SaveData();
    }

    public void BuyItem(MainMenuTab tab, int index)
    {
        GameDataBase db = GameDataBase.GetInstance();
        ItemData item = tab switch
        {
            MainMenuTab.Rifle => db.GetRifleData(index),
            MainMenuTab.Bullet => db.GetBulletData(index),
            MainMenuTab.Sights => db.GetScopeData(index),
            MainMenuTab.Gear => db.GetArmData(index),
            _ => db.GetHelpItemData(index),
        };

        // Gold pays when the item has a gold price above 0; otherwise its dia price comes out of
        // cash, e.g. gold 0 and dia 5 takes 5 cash. Saving is left to BuyPackageItem.
        if (item.gold > 0)
            gold -= item.gold;
        else
            cash -= item.dia;

        BuyPackageItem(tab, index);
    }

    public void BuyPackageItem(MainMenuTab tab, int index)
    {
        switch (tab)
        {
            case MainMenuTab.Rifle:
                // Buying a rifle, even one already owned, sets its durability to 100.
                riffleDurability[index] = 100;
                break;
            case MainMenuTab.Bullet:
                // Each purchase adds a single bullet.
                bulletCount[index]++;
                break;
            case MainMenuTab.Sights:
                scope[index] = true;
                break;
            case MainMenuTab.Gear:
                arm[index] = true;
                break;
            case MainMenuTab.HelpItem:
                // The help item's prefName must parse as a HelpItemType name. DiableWind adds to
                // noWindItemCount, and any other kind adds to zoomItemCount.
                if (EnumUtil<HelpItemType>.Parse(GameDataBase.GetInstance().GetHelpItemData(index).prefName) == HelpItemType.DiableWind)
                    noWindItemCount++;
                else
                    zoomItemCount++;
                break;
        }

        SaveData();
    }

    public void rifleRepair(RifleData rifle, BuyType buyType, int price)
    {
        if (buyType == BuyType.Gold)
            gold -= price;
        else
            cash -= price;

        // Repair always restores durability to 100 after charging the given price.
        riffleDurability[rifle.index] = 100;
        SaveData();
    }

    public void SetEquipItem(MainMenuTab tab, int index)
    {
        switch (tab)
        {
            case MainMenuTab.Rifle:
                currentRiffleIndex = index;
                break;
            case MainMenuTab.Bullet:
                currentBulletIndex = index;
                break;
            case MainMenuTab.Sights:
                currentScopeIndex = index;
                break;
            case MainMenuTab.Gear:
                currentArmIndex = index;
                break;
        }

        SaveData();
    }

    public void SetNoAdPurchased()
    {
        isNoAd = true;
        SaveData();
    }

    public void SaveData()
    {
        Prefs.SetString(PrefsKeys.UserInfo, JsonMapper.ToJson(this));
    }

    /// <summary>
    /// Loads the saved user; without one, starts a new user owning the index-0 items.
    /// </summary>
    public void LoadData()
    {
        string json = Prefs.GetString(PrefsKeys.UserInfo, "");
        if (json != "")
        {
            // isFirstPlay is cleared only when a save exists; the new-user branch leaves it as it
            // was.
            Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);
            UserInfo saved = JsonMapper.ToObject<UserInfo>(json);
            // LoadData fills this existing object, so every public field is copied over from the
            // deserialized copy.
            foreach (FieldInfo field in typeof(UserInfo).GetFields())
                field.SetValue(this, field.GetValue(saved));
            return;
        }

        GameDataBase db = GameDataBase.GetInstance();
        level = 1;
        // A new user starts at level 1 with 3000 gold and 30 cash.
        gold = 3000;
        cash = 30;
        package = new bool[db.packageDatase.Count];
        riffleDurability = new int[db.rifleDatase.Count];
        // All rifles start unowned (-1) except index 0, e.g. three rifles give [100, -1, -1]. The
        // equipped indices default to 0, so the new user starts equipped with the index-0 items.
        Array.Fill(riffleDurability, -1);
        riffleDurability[0] = 100;
        bulletCount = new int[db.bulletDatase.Count];
        bulletCount[0] = 1;
        scope = new bool[db.scopeDatase.Count];
        scope[0] = true;
        arm = new bool[db.armDatase.Count];
        arm[0] = true;
        // Saving now means the next LoadData takes the saved-data branch.
        SaveData();
    }
}
