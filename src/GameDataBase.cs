/*
 * Creates a single instance on first GetInstance and holds the item and shop tables. LoadData must
 * run before any getter. It reads each JSON file from ResourcePath.GameDataPath into a list and
 * keys the rifle, bullet, scope and arm lists by their index. It then loads the string table for
 * the device language. UserInfo sizes its item arrays from these tables' counts.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's data tables, read from JSON files in the Resources data folder.
/// </summary>
public class GameDataBase
{
    private static GameDataBase instance;

    public List<ShopData> shopDatase;
    public List<PackageData> packageDatase;
    public List<HelpItemData> helpItemDatase;
    public Dictionary<int, RifleData> rifleDatase;
    public Dictionary<int, BulletData> bulletDatase;
    public Dictionary<int, ScopeData> scopeDatase;
    public Dictionary<int, ArmData> armDatase;
    public List<DailyRewardItemData> dailyRewardItemDatabase;

    public string crossPromotionURL = "";

    public static GameDataBase GetInstance()
    {
        if (instance == null)
            instance = new GameDataBase();

        return instance;
    }

    public void LoadData()
    {
        shopDatase = Load<ShopData>("ShopData");
        packageDatase = Load<PackageData>("PackageData");
        helpItemDatase = Load<HelpItemData>("HelpItemData");
        // ToDictionary throws on a repeated index, so the indices within each file must be unique.
        rifleDatase = Load<RifleData>("RifleData").ToDictionary(data => data.index);
        bulletDatase = Load<BulletData>("BulletData").ToDictionary(data => data.index);
        scopeDatase = Load<ScopeData>("ScopeData").ToDictionary(data => data.index);
        armDatase = Load<ArmData>("ArmData").ToDictionary(data => data.index);
        dailyRewardItemDatabase = Load<DailyRewardItemData>("DailyRewardData");

        StringDatabase.Initialize(Common.GetSystemLanguage());
    }

    private static List<T> Load<T>(string name)
    {
        // The file must exist, because a missing asset gives null here and reading .text then
        // throws.
        TextAsset textAsset = Resources.Load(ResourcePath.GameDataPath + "/" + name) as TextAsset;
        return JsonMapper.ToObject<List<T>>(textAsset.text);
    }

    public RifleData GetRifleData(int index)
    {
        // The keyed getters throw KeyNotFoundException for an unknown index. GetHelpItemData
        // instead returns the default value when no row matches.
        return rifleDatase[index];
    }

    public BulletData GetBulletData(int index)
    {
        return bulletDatase[index];
    }

    public ScopeData GetScopeData(int index)
    {
        return scopeDatase[index];
    }

    public ArmData GetArmData(int index)
    {
        return armDatase[index];
    }

    public HelpItemData GetHelpItemData(int index)
    {
        return helpItemDatase.Find(data => data.index == index);
    }
}
