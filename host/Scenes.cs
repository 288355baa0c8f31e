/*
 * Builds the two scenes' object trees in code. Intro and Lobby each create a parentless "UIRoot"
 * object with a UIRoot component, then attach the controller scripts and fill their fields with
 * named children, wiring buttons to handler names. That UIRoot is what
 * PopupDialogController.Create finds to attach its dialogs. Each call builds new objects, so
 * calling one twice makes a second root.
 */
using UnityEngine;
using static GameHost;

/// <summary>
/// The objects the intro scene ("0_Intro") and the lobby scene ("1_Lobby") hold, wired as the
/// scenes wire them.
/// </summary>
public static class Scenes
{
    public static void Intro()
    {
        GameObject root = Node(null, "UIRoot");
        IntroLoading intro = Add<IntroLoading>(root, "IntroLoading");
        intro.uiRoot = root.AddComponent<UIRoot>();
        // Both cameras are parentless, bare objects; only the references are set on IntroLoading.
        intro.camera = Node(null, "Main Camera");
        intro.guiCamera = Node(null, "UICamera");
        intro.BG = Node(root, "BG");
        intro.topRightAnchor = Add<UIAnchor>(root, "TopRightAnchor");
        intro.versionLabel = Label(intro.topRightAnchor.gameObject, "VersionLabel");
        intro.introUIGroup = Node(root, "IntroUIGroup");
        Label(intro.introUIGroup, "Splash", "Splash");
        intro.initLoadingUIGroup = Node(root, "InitLoadingUIGroup");
        intro.loadingLabel = Label(intro.initLoadingUIGroup, "LoadingLabel");
        intro.loadingLabelDesc = Label(intro.initLoadingUIGroup, "LoadingLabelDesc");

        // The apply-text dialog starts hidden. Each toggle button's hidden "Selected" child is
        // stored as topSelected or bottomSelected.
        intro.applyTextDialog = Node(root, "ApplyTextDialog", false);
        intro.topSelected = Node(Button(intro.applyTextDialog, "TopToggle", intro, "OnApplyPrivateTop").gameObject, "Selected", false);
        intro.bottomSelected = Node(Button(intro.applyTextDialog, "BottomToggle", intro, "OnApplyPrivateBottom").gameObject, "Selected", false);

        intro.gdprController = Add<GDPRController>(root, "GDPR");
        // The consent panel starts hidden, and its AgreeButton calls OnAgree on the
        // GDPRController.
        intro.gdprController.consentPanel = Node(intro.gdprController.gameObject, "ConsentPanel", false);
        Button(intro.gdprController.consentPanel, "AgreeButton", intro.gdprController, "OnAgree");
    }

    public static void Lobby()
    {
        GameObject root = Node(null, "UIRoot");
        root.AddComponent<UIRoot>();
        MainLobbyController lobby = Add<MainLobbyController>(root, "MainLobby");
        lobby.goldLabel = Label(lobby.gameObject, "GoldLabel");
        lobby.cashLabel = Label(lobby.gameObject, "CashLabel");
        // "_Gold" and "_Dia" both call OnChargeButton, as in the equipment view.
        Button(lobby.gameObject, "_Gold", lobby, "OnChargeButton");
        Button(lobby.gameObject, "_Dia", lobby, "OnChargeButton");
        Button(lobby.gameObject, "EquipmentButton", lobby, "OnEquipmentButton");

        lobby.crossMainBannerController = Add<CrossMainBannerController>(root, "CrossMainBanner");
        GameObject banner = lobby.crossMainBannerController.gameObject;
        lobby.crossMainBannerController.icon = Sprite(banner, "Icon");
        lobby.crossMainBannerController.titleLabel_1 = Label(banner, "TitleLabel_1");
        lobby.crossMainBannerController.titleLabel_2 = Label(banner, "TitleLabel_2");
        lobby.crossMainBannerController.titleLabel_3 = Label(banner, "TitleLabel_3");
        Button(banner, "BannerButton", lobby.crossMainBannerController, "OnClickBanner");

        // The daily reward window is built inactive.
        lobby.dailyRewardController = Add<DailyRewardController>(root, "DailyReward", false);
        DailyRewardController daily = lobby.dailyRewardController;
        daily.dailyButtonContainers = new GameObject[DailyRewardController.totalDailyCount];
        for (int i = 0; i < daily.dailyButtonContainers.Length; i++)
        {
            // There is one UIPanel per day, up to DailyRewardController.totalDailyCount, named
            // from 1, e.g. i = 0 gives "Day1".
            GameObject day = daily.dailyButtonContainers[i] = Add<UIPanel>(daily.gameObject, "Day" + (i + 1)).gameObject;
            Sprite(day, "ItemIcon");
            Label(day, "ValueCountLabel");
            Node(day, "CheckMark", false);
            // The OkButton calling OnRecvItem is inactive and sits under an inactive TodayLine, so
            // both must be shown before it can be pressed.
            Button(Node(day, "TodayLine", false), "OkButton", daily, "OnRecvItem", false);
        }
        Button(daily.gameObject, "CloseButton", daily, "OnClose");

        // This copy gets root as its parent, so PackageShop leaves it inactive.
        lobby.packageShopContainer = Prefabs.PackageShop(root);
        lobby.centerPopupAttachUI = Node(root, "CenterPopupAttachUI");
        lobby.loadingTopPanel = Node(root, "LoadingTopPanel", false);
    }
}
