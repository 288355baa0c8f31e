using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a device of a given language and region, and reads and
/// taps the screen by path.
/// </summary>
static class Play
{
    public const string Popup = "UIRoot/PopupDialog(Clone)";
    public const string Shop = "UIRoot/CenterPopupAttachUI/ChargeShopContainer(Clone)";
    public const string View = "UIRoot/CenterPopupAttachUI/EquipmentViewContainer(Clone)";
    public const string Packages = "UIRoot/PackageShopContainer";

    /// <summary>
    /// A start of the game at the intro; a new device unless the last one's save is kept.
    /// </summary>
    public static void Start(string culture = "en-US", bool keepSave = false, int screenHeight = 1280)
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
        CultureInfo.CurrentCulture.ClearCachedData();
        if (!keepSave)
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Screen.SetResolution(720, screenHeight, true);
        EasyMobile.InAppPurchasing.Pays = false;
        EasyMobile.GameServices.SignedIn = false;
        GameHost.Start();
    }

    /// <summary>
    /// Through the intro (consenting on a Korean device) to the lobby, with the calendar closed.
    /// </summary>
    public static void Lobby(string culture = "en-US", bool keepSave = false)
    {
        Start(culture, keepSave);
        Engine.Run(2.5f);
        if (Shown("UIRoot/ApplyTextDialog"))
        {
            GameHost.Tap("UIRoot/ApplyTextDialog/TopToggle");
            GameHost.Tap("UIRoot/ApplyTextDialog/BottomToggle");
        }
        Engine.Run(2f);
        Assert.Equal("1_Lobby", Engine.activeScene);
        if (Shown("UIRoot/DailyReward"))
            GameHost.Tap("UIRoot/DailyReward/CloseButton");
    }

    /// <summary>
    /// The lobby's next start on the same device, with its random roll under (or over) the
    /// package shop's show probability.
    /// </summary>
    public static void NextLobby(bool lowRoll)
    {
        Roll(lowRoll);
        Lobby(keepSave: true);
    }

    public static void Roll(bool low) =>
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(1, 100) <= 30 == low));

    public static bool Shown(string path) => GameHost.Find(path) != null;

    public static string Text(string path) => GameHost.Find(path).GetComponent<UILabel>().text;

    public static string Sprite(string path) => GameHost.Find(path).GetComponent<UISprite>().spriteName;

    public static bool Enabled(string path) => GameHost.Find(path).GetComponent<UIButton>().isEnabled;

    public static void Tap(string path) => GameHost.Tap(path);

    /// <summary>
    /// The open dialog's message, answered with OK.
    /// </summary>
    public static string Answer()
    {
        string message = Text(Popup + "/Message");
        Tap(Popup + "/OkButton");
        return message;
    }

    public static UserInfo User => Common.mainUserInfo;

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
