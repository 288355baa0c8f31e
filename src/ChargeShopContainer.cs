/*
 * Builds a tabbed charge shop. SetShopData records the tab type and an optional close callback,
 * highlights the matching tab, shows the user's gold and cash, and fills the grid with one item
 * prefab per visible ShopData row of that type. Each spawned item reports clicks back through
 * OnPurchase, which either spends cash on gold directly or hands _InGame items to the in-app
 * purchase flow. The purchaseShopData field carries the chosen item from OnPurchase into
 * StartPurchase and its result callbacks. loadingTopPanel stays visible while a purchase or cloud
 * save is pending.
 */
using Assets.Scripts.Util;
using UnityEngine;
using EnumUtil = Assets.Scripts.Util.EnumUtil<ShopData.ChargeType>;

public class ChargeShopContainer : MonoBehaviour
{
    public UIGrid itemGrid;

    public UIScrollView scrollView;

    public UILabel goldLabel;

    public UILabel cashLabel;

    public GameObject[] mainButtons;

    public GameObject loadingTopPanel;

    public ChargeItemContainer chargeItemContainer;

    /// <summary>
    /// The tab being shown; its int value indexes mainButtons, so the button array must follow the
    /// enum's order.
    /// </summary>
    private ShopData.ChargeType chargeType;

    public GameObject eventListenerObject;

    /// <summary>
    /// Name of the message OnClose sends to eventListenerObject; an empty string suppresses the
    /// message.
    /// </summary>
    public string listenerFuncName;

    /// <summary>
    /// The item being bought, set by OnPurchase and read by the purchase callbacks, so it must
    /// still be non-null when SuccessPurchase runs.
    /// </summary>
    public ShopData purchaseShopData;

    /// <summary>
    /// When true, OnClose destroys this object instead of only hiding it.
    /// </summary>
    public bool objDestroy;

    public GameObject purchaseInfoObj;

    // Use this for initialization

    private void Awake()
    {
    }

    public void SetShopData(ShopData.ChargeType chargeType, GameObject eventListenerObject = null,
        string listenerFuncName = "", bool objDestroy = false)
    {
        this.chargeType = chargeType;
        this.eventListenerObject = eventListenerObject;
        this.listenerFuncName = listenerFuncName;
        this.objDestroy = objDestroy;

        // The purchase info object is shown only when the system language is Korean and hidden for
        // every other language.
        if (Common.GetSystemLanguage() == LanguageType.Korean)
        {
            purchaseInfoObj.SetActive(true);
        }
        else
        {
            purchaseInfoObj.SetActive(false);
        }

        _SetShopData(chargeType, eventListenerObject, listenerFuncName, objDestroy);
    }

    private void _SetShopData(ShopData.ChargeType chargeType, GameObject eventListenerObject = null,
        string listenerFuncName = "", bool objDestroy = false)
    {
        // Activates the panel first, so a call on a hidden shop opens it.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        // Every tab is reset to unselected and then only the tab at chargeType's index is marked;
        // for example, a chargeType value of 1 selects mainButtons[1].
        foreach (var tab in mainButtons)
        {
            tab.transform.Find("SelectedBG").gameObject.SetActive(false);
            tab.transform.Find("UnSelectedBG").gameObject.SetActive(true);
        }

        mainButtons[(int) chargeType].transform.Find("SelectedBG").gameObject.SetActive(true);
        mainButtons[(int) chargeType].transform.Find("UnSelectedBG").gameObject.SetActive(false);

        goldLabel.text = FMUtil.FormatComma(Common.mainUserInfo.gold);
        cashLabel.text = FMUtil.FormatComma(Common.mainUserInfo.cash);
        SetItems();
    }

    public void OnSelectedMainTab(GameObject selectedTab)
    {
        // Tab GameObjects must be named exactly like a ChargeType member, because the clicked
        // tab's name is parsed into the enum.
        chargeType = EnumUtil.Parse(selectedTab.name);
        foreach (var tab in mainButtons)
        {
            tab.transform.Find("SelectedBG").gameObject.SetActive(false);
            tab.transform.Find("UnSelectedBG").gameObject.SetActive(true);
        }

        mainButtons[(int) chargeType].transform.Find("SelectedBG").gameObject.SetActive(true);
        mainButtons[(int) chargeType].transform.Find("UnSelectedBG").gameObject.SetActive(false);

        SetItems();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);

        // The listener is notified only when both an object and a function name were supplied;
        // DontRequireReceiver keeps a missing method from raising an error.
        if (eventListenerObject != null && listenerFuncName != "")
        {
            eventListenerObject.SendMessage(listenerFuncName, SendMessageOptions.DontRequireReceiver);
        }

        // Destroy runs after the message is sent, so the listener is notified before the object is
        // removed.
        if (objDestroy)
        {
            Destroy(gameObject);
        }
    }

    public void SetItems()
    {
        // Clears the previous tab's entries first, so switching tabs does not stack items in the
        // grid.
        DestroyItems();
        var maxCount = GameDataBase.GetInstance().shopDatase.Count;
        for (var i = 0; i < maxCount; i++)
        {
            // Only rows whose type matches the current tab and whose isShow flag is set get an
            // entry.
            if (chargeType == GameDataBase.GetInstance().shopDatase[i].type &&
                GameDataBase.GetInstance().shopDatase[i].isShow)
            {
                var itemObject =
                    Common.ResourceLoad("Prefabs/UI/ChargeItemContainer", FileType.prefab, true) as GameObject;
                var obj = NGUITools.AddChild(itemGrid.gameObject, itemObject);
                // Each item is given this GameObject and the name "OnPurchase", which routes its
                // click back into OnPurchase with its ShopData.
                obj.GetComponent<ChargeItemContainer>()
                    .SetItem(GameDataBase.GetInstance().shopDatase[i], gameObject, "OnPurchase");
            }
        }

        // After the rebuild, the grid is flagged for re-layout and the scroll view is returned to
        // its start.
        itemGrid.repositionNow = true;
        scrollView.ResetPosition();
    }

    public void DestroyItems()
    {
        // The child count is read once before the loop, and each child is detached from the grid
        // and destroyed; the list is then cleared.
        var childCount = itemGrid.GetChildList().Count;
        for (var i = 0; i < childCount; i++)
        {
            var obj = itemGrid.GetChild(i).gameObject;
            itemGrid.RemoveChild(obj.transform);
            Destroy(obj);
        }

        itemGrid.GetChildList().Clear();
        itemGrid.repositionNow = true;
        scrollView.ResetPosition();
    }


    public void OnPurchase(ShopData shopData)
    {
        purchaseShopData = shopData;

        // A null item leaves nothing to buy, so the method returns without any popup.
        if (purchaseShopData == null) return;

        // Buying is refused in any play mode whose value lies between Multi1 and Multi5 inclusive;
        // the user gets an explanatory popup instead.
        if (GameManager.Instance.gamePlayMode >= GamePlayMode.Multi1 &&
            GameManager.Instance.gamePlayMode <= GamePlayMode.Multi5)
        {
            PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
                StringDatabase.GetString("UI_MultiplayingItemCanNotBuyDesc"), PopupType.MB_OK, null, "OnConfirm");
            return;
        }


        // _InGame items go through the store purchase flow; the return skips the gold branch
        // below.
        if (purchaseShopData.type == ShopData.ChargeType._InGame)
        {
            StartPurchase();
            return;
        }

        // A gold purchase happens locally: price is taken from cash and totalValue is added to
        // gold. For example, price 100 and totalValue 5000 give cash −100 and gold +5000.
        if (purchaseShopData.type == ShopData.ChargeType._Gold)
        {
            Common.mainUserInfo.SetUserCash(purchaseShopData.price * -1, "ChargeShopGold");
            Common.mainUserInfo.SetUserGold(purchaseShopData.totalValue, "ChargeShopGold");
            FacebookManager.Instance.LogAppEventBuyItem("ChargeShopGold", "Gold",
                "ChargeGold " + purchaseShopData.totalValue, purchaseShopData.price);
            // When game services are initialized, a cloud save starts and its EndCloudSave
            // callback shows the success popup; otherwise the popup appears at once.
            if (EasyMobile.GameServices.IsInitialized())
            {
                loadingTopPanel.SetActive(true);
                CloudSaveManager.Instance.CloudSave(gameObject, "EndCloudSave", true);
            }
            else
            {
                PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
                    StringDatabase.GetString("UI_BuyDialogSuccess"), PopupType.MB_OK, null, "OnConfirm");
            }

            // The labels refresh right away, even while the cloud save is still pending.
            MainLobbyController._instance.UpdateUserInfo();
            UpdateUserCoin();
            purchaseShopData = null;
        }
    }

    public void StartPurchase()
    {
        loadingTopPanel.SetActive(true);
        // The loading panel stays up until one of the three callbacks passed here hides it.
        InAppManager.Instance.StartPurchase(purchaseShopData, SuccessPurchase, FailPurchase, CancelPurchase);
    }

    public void SuccessPurchase()
    {
        // Price and currency are looked up in InAppManager's detail table by itemId, so the item
        // must already have an entry there.
        FacebookManager.Instance.LogPurchase("ChargeShopDia",
            purchaseShopData.itemId,
            InAppManager.Instance.itemDetailDatase[purchaseShopData.itemId].itemPrice,
            InAppManager.Instance.itemDetailDatase[purchaseShopData.itemId].itemCurrency);

        // With game services, cash is credited and the loading panel stays up until EndCloudSave.
        // Without them, the panel is hidden and the popup and label refresh happen here.
        if (EasyMobile.GameServices.IsInitialized())
        {
            Common.mainUserInfo.SetUserCash(purchaseShopData.totalValue, "ChargeShopCash");
            CloudSaveManager.Instance.CloudSave(gameObject, "EndCloudSave", true);

            purchaseShopData = null;
        }
        else
        {
            loadingTopPanel.SetActive(false);
            Common.mainUserInfo.SetUserCash(purchaseShopData.totalValue, "ChargeShopCash");
            PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
                StringDatabase.GetString("UI_BuyDialogSuccess"), PopupType.MB_OK, null, "OnConfirm");
            MainLobbyController._instance.UpdateUserInfo();
            UpdateUserCoin();
        }
    }

    public void FailPurchase()
    {
        loadingTopPanel.SetActive(false);
        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
            StringDatabase.GetString("UI_PurchaseFail"), PopupType.MB_OK, null, "OnConfirm");

        purchaseShopData = null;
    }

    public void CancelPurchase()
    {
        loadingTopPanel.SetActive(false);
        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
            StringDatabase.GetString("UI_PurchaseCancel"), PopupType.MB_OK, null, "OnConfirm");
        purchaseShopData = null;
    }

    /// <summary>
    /// Callback named in the CloudSave calls; it appends the save result text to the success
    /// message, hides the loading panel and refreshes the displayed balances.
    /// </summary>
    public void EndCloudSave(string endCloudSaveResultDesc)
    {
        loadingTopPanel.SetActive(false);
        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
            StringDatabase.GetString("UI_BuyDialogSuccess") + " \n" + endCloudSaveResultDesc, PopupType.MB_OK, null,
            "OnConfirm");
        MainLobbyController._instance.UpdateUserInfo();
        UpdateUserCoin();
    }

    public void UpdateUserCoin()
    {
        cashLabel.text = FMUtil.FormatComma(Common.mainUserInfo.cash);
        goldLabel.text = FMUtil.FormatComma(Common.mainUserInfo.gold);
    }

    public void OnClickPurchaseInfoButton()
    {
        // Opens an external refund information page in the browser.
        Application.OpenURL("http://www.velrovo.com/refundkr.html");
    }
}
