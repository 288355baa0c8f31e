using Assets.Scripts.Util;
using UnityEngine;

/// <summary>
/// The lobby: shows the user's gold and cash, starts the lobby's parts and opens the shops and
/// the equipment screen.
/// </summary>
public class MainLobbyController : MonoBehaviour
{
    public static MainLobbyController _instance;

    public PackageShopContainer packageShopContainer;
    public EquipmentViewContainer equipmentViewContainer;
    public GameObject loadingTopPanel;
    public UILabel goldLabel;
    public UILabel cashLabel;
    public DailyRewardController dailyRewardController;
    public CrossMainBannerController crossMainBannerController;
    public GameObject centerPopupAttachUI;

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        UpdateUserInfo();

        if (dailyRewardController.IsNewRecvItem())
            dailyRewardController.Open();

        packageShopContainer.PackageShopInitialize();
        StartCoroutine(crossMainBannerController.UpdateCrossMainBannerRandom());
    }

    public void UpdateUserInfo()
    {
        goldLabel.text = FMUtil.FormatComma(Common.mainUserInfo.gold);
        cashLabel.text = FMUtil.FormatComma(Common.mainUserInfo.cash);
        if (equipmentViewContainer != null)
            equipmentViewContainer.UpdateUserCoin();
    }

    /// <summary>
    /// Opens the charge shop on the tab named by obj.
    /// </summary>
    public void OnChargeButton(GameObject obj)
    {
        GameObject chargeShopContainer = Instantiate(Common.ResourceLoad("Prefabs/UI/ChargeShopContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerPopupAttachUI.transform) as GameObject;
        chargeShopContainer.transform.localScale = new Vector3(0.935f, 0.935f, 1);
        chargeShopContainer.transform.localPosition = Vector3.zero;
        chargeShopContainer.GetComponent<ChargeShopContainer>().SetShopData(EnumUtil<ShopData.ChargeType>.Parse(obj.name), gameObject, "UpdateUserInfo", true);
    }

    /// <summary>
    /// Opens a new equipment screen on its first tab; closing it destroys it and updates the labels.
    /// </summary>
    public void OnEquipmentButton()
    {
        GameObject prefab = Common.ResourceLoad("Prefabs/UI/EquipmentViewContainer", FileType.prefab, true) as GameObject;
        equipmentViewContainer = NGUITools.AddChild(centerPopupAttachUI, prefab).GetComponent<EquipmentViewContainer>();
        equipmentViewContainer.closeEventListener = gameObject;
        equipmentViewContainer.closeEventListenerFuntion = "UpdateUserInfo";
        equipmentViewContainer.closeButton.SetActive(true);
        equipmentViewContainer.UpdateUserCoin();
        equipmentViewContainer.OnSelectedMainTab(equipmentViewContainer.mainButtons[0]);
    }

    /// <summary>
    /// Shows or hides the loading panel, whichever it isn't; called in pairs.
    /// </summary>
    public void SetLoading()
    {
        loadingTopPanel.SetActive(!loadingTopPanel.activeSelf);
    }
}
