/*
 * Builds in code the prefab objects that scripts load by Resources path, and registers each under
 * that path. Register drives the whole process. Each UI builder creates a root carrying the script
 * component, adds named children through the GameHost helpers (Node, Add, Label, Button, Sprite,
 * Tab) and stores them in the component's public fields. It also wires buttons to handler method
 * names on that component. Models reads the item data tables and registers one empty model per
 * row. Scenes.Lobby also calls PackageShop, with a parent, so the lobby gets its own shop copy.
 */
using LitJson;
using UnityEngine;
using static GameHost;

/// <summary>
/// The prefabs the scripts load by path, each with just the children and components the scripts
/// look up or are wired to; the item models are blank placeholders.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Models reads the item tables through Resources.Load, so the data text assets under
    /// ResourcePath.GameDataPath must already be loadable when Register runs; the UI builders need
    /// no data.
    /// </summary>
    public static void Register()
    {
        Resources.Register("Prefabs/UI/PopupDialog", PopupDialog());
        Resources.Register("Prefabs/UI/ChargeShopContainer", ChargeShop());
        Resources.Register("Prefabs/UI/ChargeItemContainer", ChargeItem());
        // PackageShop returns the component rather than the object, hence the .gameObject. Passing
        // null builds a parentless copy, which PackageShop then activates.
        Resources.Register("Prefabs/UI/PackageShopContainer", PackageShop(null).gameObject);
        Resources.Register("Prefabs/UI/PackageItemContainer", PackageItem());
        Resources.Register("Prefabs/UI/EquipmentViewContainer", EquipmentView());
        Resources.Register("Prefabs/UI/ItemIconContainer", ItemIcon());
        Resources.Register("Prefabs/UI/HelpItemContainer", HelpItem());
        Models("Rifle", "RifleData");
        Models("Bullet", "BulletData");
        Models("Scope", "ScopeData");
        Models("Arm", "ArmData");
    }

    /// <summary>
    /// A blank model for each item's prefName: bullets carry their wind arrow, gear its animation.
    /// </summary>
    static void Models(string folder, string dataFile)
    {
        // Each table is a JSON array of rows, and only each row's prefName is read. The asset must
        // exist, because the cast of a missing asset gives null and reading .text then throws.
        JsonData rows = JsonMapper.ToObject(((TextAsset)Resources.Load(ResourcePath.GameDataPath + "/" + dataFile)).text);
        for (int i = 0; i < rows.Count; i++)
        {
            // The row's prefName becomes both the model's name and the last part of its registered
            // path, e.g. prefName "R1" under folder "Rifle" is registered as "Prefabs/Rifle/R1".
            GameObject model = Node(null, (string)rows[i]["prefName"]);
            // The extras are chosen by the folder string, so a folder other than Bullet or Arm
            // gets a bare object.
            if (folder == "Bullet")
                Node(Node(model, "BulletResourcePoint"), "windArrow");
            if (folder == "Arm")
                model.AddComponent<Animation>();
            Resources.Register("Prefabs/" + folder + "/" + model.name, model);
        }
    }

    /// <summary>
    /// Create later replaces the button texts through GetComponentInChildren&lt;UILabel&gt;. So
    /// each button's "Label" child must stay the first UILabel under it.
    /// </summary>
    static GameObject PopupDialog()
    {
        PopupDialogController dialog = Add<PopupDialogController>(null, "PopupDialog");
        dialog.titleLabel = Label(dialog.gameObject, "Title");
        dialog.messageLabel = Label(dialog.gameObject, "Message");
        // The handler names "OnOK" and "OnCancel" must match the public methods on
        // PopupDialogController.
        dialog.okButton = Button(dialog.gameObject, "OkButton", dialog, "OnOK");
        Label(dialog.okButton.gameObject, "Label", "OK");
        dialog.cancelButton = Button(dialog.gameObject, "CancelButton", dialog, "OnCancel");
        Label(dialog.cancelButton.gameObject, "Label", "Cancel");
        return dialog.gameObject;
    }

    static GameObject ChargeShop()
    {
        ChargeShopContainer shop = Add<ChargeShopContainer>(null, "ChargeShopContainer");
        GameObject go = shop.gameObject;
        // Both tabs share the OnSelectedMainTab handler and differ only by name. Index 0 is
        // "_Gold" and index 1 is "_Dia", the same order as BuyType.Gold and BuyType.Dia.
        shop.mainButtons = new[] { Tab(go, "_Gold", shop, "OnSelectedMainTab"), Tab(go, "_Dia", shop, "OnSelectedMainTab") };
        shop.goldLabel = Label(go, "GoldLabel");
        shop.cashLabel = Label(go, "CashLabel");
        shop.scrollView = Add<UIScrollView>(go, "ScrollView");
        // The grid sits inside the scroll view, so the items placed in it scroll with it.
        shop.itemGrid = Add<UIGrid>(shop.scrollView.gameObject, "ItemGrid");
        shop.purchaseInfoObj = Button(go, "PurchaseInfo", shop, "OnClickPurchaseInfoButton").gameObject;
        Button(go, "CloseButton", shop, "OnClose");
        // The false argument builds LoadingTopPanel inactive.
        shop.loadingTopPanel = Node(go, "LoadingTopPanel", false);
        return go;
    }

    static GameObject ChargeItem()
    {
        ChargeItemContainer item = Add<ChargeItemContainer>(null, "ChargeItemContainer");
        GameObject go = item.gameObject;
        item.valueIcon = Sprite(go, "ValueIcon");
        item.valueLabel = Label(go, "ValueLabel");
        item.bonusValue = Node(go, "BonusValue");
        // BonusLabel is a child of BonusValue, so deactivating BonusValue hides the label as well.
        item.bonusLabel = Label(item.bonusValue, "BonusLabel");
        // The price icon starts with the sprite name "cash".
        item.priceIcon = Sprite(go, "PriceIcon", "cash");
        item.priceCashLabel = Label(go, "PriceCashLabel");
        item.priceInAppLabel = Label(go, "PriceInAppLabel");
        Button(go, "BuyButton", item, "OnClickBuyItem");
        return go;
    }

    /// <summary>
    /// The package shop: the lobby holds one (parent given), the prefab is for screens without it.
    /// </summary>
    public static PackageShopContainer PackageShop(GameObject parent)
    {
        // The shop is built inactive, either under the given parent or at top level when parent is
        // null.
        PackageShopContainer shop = Add<PackageShopContainer>(parent, "PackageShopContainer", false);
        GameObject go = shop.gameObject;
        // The TweenScale is added to the shop root itself, not to a child.
        go.AddComponent<TweenScale>();
        shop.scrollView = Add<UIScrollView>(go, "ScrollView");
        shop.itemGrid = Add<UIGrid>(shop.scrollView.gameObject, "ItemGrid");
        shop.purchaseInfoObj = Button(go, "PurchaseInfo", shop, "OnClickPurchaseInfoButton").gameObject;
        shop.todayNoShow = Button(go, "TodayNoShow", shop, "OnTodayNoShow").gameObject;
        // The Check mark under TodayNoShow starts hidden.
        shop.todayNoShowCheck = Node(shop.todayNoShow, "Check", false);
        Button(go, "CloseButton", shop, "OnClose");
        // Only the parentless prefab copy is switched on. The lobby's copy, built under its
        // UIRoot, stays inactive.
        if (parent == null)
            go.SetActive(true);
        return shop;
    }

    static GameObject PackageItem()
    {
        PackageItemContainer item = Add<PackageItemContainer>(null, "PackageItemContainer");
        item.nameLabel = Label(item.gameObject, "NameLabel");
        item.priceLabel = Label(item.gameObject, "PriceLabel");
        Button(item.gameObject, "BuyButton", item, "OnClickBuy");
        return item.gameObject;
    }

    static GameObject ItemIcon()
    {
        ItemIconContainer icon = Add<ItemIconContainer>(null, "ItemIconContainer");
        // The UIButton sits on the root itself, so the whole icon is the button. haveMark and
        // equipMark start hidden until SetItemIcon sets them.
        icon.gameObject.AddComponent<UIButton>();
        icon.iconSprite = Sprite(icon.gameObject, "Icon");
        icon.haveMark = Node(icon.gameObject, "HaveMark", false);
        icon.equipMark = Node(icon.gameObject, "EquipMark", false);
        // SelectedLine is built hidden and is stored in no field.
        Node(icon.gameObject, "SelectedLine", false);
        return icon.gameObject;
    }

    static GameObject HelpItem()
    {
        // Same layout as ItemIcon without the have and equip marks.
        HelpItemContainer icon = Add<HelpItemContainer>(null, "HelpItemContainer");
        icon.gameObject.AddComponent<UIButton>();
        icon.iconSprite = Sprite(icon.gameObject, "Icon");
        Node(icon.gameObject, "SelectedLine", false);
        return icon.gameObject;
    }

    static GameObject EquipmentView()
    {
        EquipmentViewContainer view = Add<EquipmentViewContainer>(null, "EquipmentViewContainer");
        GameObject go = view.gameObject;

        GameObject tabs = Node(go, "MainTabs");
        // The arrays are sized to the enums: five MainMenuTab values and three SubMenuTab values.
        // Each tab is stored at its enum value and named by its enum name, e.g. MainMenuTab.Sights
        // goes to index 2 as the child "Sights". Adding an enum value without growing the array
        // makes the index overflow.
        view.mainButtons = new GameObject[5];
        foreach (MainMenuTab tab in System.Enum.GetValues(typeof(MainMenuTab)))
            view.mainButtons[(int)tab] = Tab(tabs, tab.ToString(), view, "OnSelectedMainTab");

        view.closeButton = Button(go, "CloseButton", view, "OnClose").gameObject;
        view.userGoldLabel = Label(go, "UserGoldLabel");
        view.userCashLabel = Label(go, "UserCashLabel");
        // Here "_Gold" and "_Dia" are plain buttons calling OnChargeButton, not tabs as in the
        // charge shop.
        Button(go, "_Gold", view, "OnChargeButton");
        Button(go, "_Dia", view, "OnChargeButton");
        Button(go, "AbilityInfoButton", view, "OnOpenAbilityInfoPopup");
        // The ability help popup is built active, with its own TweenScale and a close button
        // inside it.
        view.abilityHelpInfoPopup = Node(go, "AbilityHelpInfoPopup");
        view.abilityHelpInfoPopup.AddComponent<TweenScale>();
        Button(view.abilityHelpInfoPopup, "CloseButton", view, "OnCloseAbilityInfoPopup");

        GameObject main = view.mainItemGroup = Node(go, "MainItemGroup");
        GameObject subTabs = Node(main, "SubTabs");
        view.subButtons = new GameObject[3];
        foreach (SubMenuTab tab in System.Enum.GetValues(typeof(SubMenuTab)))
            view.subButtons[(int)tab] = Tab(subTabs, tab.ToString(), view, "OnSelectedSubTab", false);
        view.itemIconScrollView = Add<UIScrollView>(main, "ItemIconScrollView");
        view.itemIconGrid = Add<UIGrid>(view.itemIconScrollView.gameObject, "ItemIconGrid");
        view.itemBigName = Label(main, "ItemBigName");
        view.bulletRemainCountLabel = Label(main, "BulletRemainCountLabel");
        view.abilityBG = Node(main, "AbilityBG", false);
        view.abilityGrid = Add<UIGrid>(main, "AbilityGrid");
        // Six marks share AbilityGrid, and each is built hidden by AbilityMark.
        view.abilityPowerMark = AbilityMark(view.abilityGrid, "Power");
        view.abilityreloadSpeedMark = AbilityMark(view.abilityGrid, "ReloadSpeed");
        view.abilitySubWindMark = AbilityMark(view.abilityGrid, "SubWind");
        view.abilityZoomInMark = AbilityMark(view.abilityGrid, "ZoomIn");
        view.abilityWinBonusMark = AbilityMark(view.abilityGrid, "WinBonus");
        view.abilityLoseBonusMark = AbilityMark(view.abilityGrid, "LoseBonus");

        view.rifleUseButton = UseButton(main, "RifleUseButton", view);
        // The rifle and default buy buttons pass true and so get a PackageLabel; the help item buy
        // button passes false and gets none.
        view.rifleBuyButton = BuyButton(main, "RifleBuyButton", view, true);
        view.defaultUseButton = UseButton(main, "DefaultUseButton", view);
        view.defaultBuyButton = BuyButton(main, "DefaultBuyButton", view, true);
        view.autoRepairButton = Button(main, "AutoRepairButton", view, "OnAutoRepair");
        view.autoRepairCheckBoxUp = Node(view.autoRepairButton.gameObject, "CheckBoxUpBG", false);
        view.repairButton = Button(main, "RepairButton", view, "OnRifleRepair");
        // The repair button's children (DurabilityLabel, Value with its UpBG sprite, and the
        // hidden FreeValue) are stored in no field.
        Label(view.repairButton.gameObject, "DurabilityLabel");
        Sprite(Label(view.repairButton.gameObject, "Value").gameObject, "UpBG");
        Label(view.repairButton.gameObject, "FreeValue", "", false);

        Transform models = Node(main, "Models").transform;
        // Each view model point is a child of Models carrying an Animator, and is kept as its
        // Transform.
        view.rifleViewModelPoint = Add<Animator>(models.gameObject, "RifleViewModelPoint").transform;
        view.bulletViewModelPoint = Add<Animator>(models.gameObject, "BulletViewModelPoint").transform;
        view.scopeViewModelPoint = Add<Animator>(models.gameObject, "ScopeViewModelPoint").transform;
        view.gearViewModelPoint = Add<Animator>(models.gameObject, "GearViewModelPoint").transform;

        // The help group starts hidden while MainItemGroup is active, so the screen opens on the
        // item list.
        GameObject help = view.helpItemGroup = Node(go, "HelpItemGroup", false);
        view.helpItemGrid = Add<UIGrid>(help, "HelpItemGrid");
        view.helpItemDescLabel = Label(help, "HelpItemDescLabel");
        view.HelpItemRemainCountLabel = Label(help, "HelpItemRemainCountLabel");
        view.helpItemBuyButton = BuyButton(help, "HelpItemBuyButton", view, false);

        view.centerPopupAttachUI = Node(go, "CenterPopupAttachUI");
        return go;
    }

    static GameObject AbilityMark(UIGrid grid, string name)
    {
        // The mark starts hidden and holds a Value label plus hidden UPDiffLabel and DownDiffLabel
        // children.
        GameObject mark = Node(grid.gameObject, name, false);
        Label(mark, "Value");
        Label(mark, "UPDiffLabel", "", false);
        Label(mark, "DownDiffLabel", "", false);
        return mark;
    }

    static UIButton UseButton(GameObject parent, string name, EquipmentViewContainer view)
    {
        // Every use button calls the view's SetEquipItem, with a single "Label" child for its
        // text.
        UIButton button = Button(parent, name, view, "SetEquipItem");
        Label(button.gameObject, "Label");
        return button;
    }

    static UIButton BuyButton(GameObject parent, string name, EquipmentViewContainer view, bool package)
    {
        // Every buy button calls OnBuyItem. When package is true it gets a hidden PackageLabel
        // reading "Package"; it always gets a hidden LimitedLabel and an ItemValueLabel holding an
        // Icon sprite.
        UIButton button = Button(parent, name, view, "OnBuyItem");
        if (package)
            Label(button.gameObject, "PackageLabel", "Package", false);
        Label(button.gameObject, "LimitedLabel", "", false);
        Sprite(Label(button.gameObject, "ItemValueLabel").gameObject, "Icon");
        return button;
    }
}
