/*
 * Keeps asset locations as relative slash-separated strings with no leading or trailing slash, and
 * builds two absolute disk locations from Unity's Application paths each time they are read.
 */
using UnityEngine;

public class ResourcePath
{
    public const string GameDataPath = "Data";
    public const string BulletPath = "Prefabs/Bullet";
    public const string RiflePath = "Prefabs/Rifle";
    public const string ScopePath = "Prefabs/Scope";
    public const string ArmPath = "Prefabs/Arm";
    public const string BulletHolePath = "Prefabs/BulletHole";
    public const string EffectPrefabsPath = "Prefabs/Effect";
    public const string UIPrefabsPath = "Prefabs/UI";
    public const string TargetPrefabsPath = "Prefabs/TargetObjects";
    public const string StageLevelDataPath = "Prefabs/StageLevelData";
    public const string StageBackgroundPath = "Graphics/MapLobbyBackground";
    public const string TexturePath = "Graphics/Texture";

    public const string TargetPrefab = "Prefabs/Target";
    public const string ObjectPrefabsPath = "Prefabs/Objects";
    public const string EffectUIPrefabsPath = "Prefabs/EffectUI";
    public const string UnitPrefabsPath = "Prefabs/Units";
    public const string MaterialPath = "Graphics/Materials";
    public const string ArmorFBXPath = "Prefabs/FBX/Armor";
    public const string UserWeaponPath = "Prefabs/Weapons";
    public const string BGMDataPath = "Sound/BGM";
    public const string SFXDataPath = "Sound/SFX";

    /// <summary>
    /// Returns Unity's persistent data folder, a writable location Unity keeps for the app,
    /// unchanged; callers join file names onto it themselves.
    /// </summary>
    public static string PatchFileFullPathFromDisk
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public static string PatchAttachmentsFullPath
    {
        get
        {
            // The "/.." steps up from the data folder to its parent, so the result points at a
            // sibling Attachments/android folder; the trailing slash lets a file name be appended
            // directly.
            return Application.dataPath + "/../Attachments/android/";
        }
    }
}
