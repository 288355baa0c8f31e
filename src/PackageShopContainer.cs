/*
 * Drives a package-offer popup: it decides whether to open, lists each shown, unowned package as
 * an item, and runs that package's in-app purchase. PackageShopInitialize applies the first-play,
 * "not today", all-owned and random-chance checks, then calls SetPackageShop, which rebuilds the
 * grid. An item tapped in the grid calls back into OnPurchase, then StartPurchase, then one of the
 * three InAppManager callbacks, with purchasePackageData carrying the chosen package between those
 * calls. Whether the lobby controller holds a packageShopContainer reference decides which loading
 * panel is used and whether closing destroys or hides this object.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;

public class PackageShopContainer : MonoBehaviour
{
    public UIGrid itemGrid;

    public UIScrollView scrollView;

    public PackageData purchasePackageData;

    public GameObject eventListenerObject;

    public string listenerFuncName;

    /// <summary>
    /// Set on each initialize. After a purchase it decides whether the equipment view is refreshed.
    /// </summary>
    bool isFromShop = false;

	public GameObject purchaseInfoObj;

	public GameObject todayNoShow;
	public GameObject todayNoShowCheck;

    /// <summary>
    /// isDirect skips the "not today" check and hides that option. isFromShop makes the popup open
    /// regardless of the random roll.
    /// </summary>
    public void PackageShopInitialize(bool isFromShop = false, bool isDirect = false)
    {
        this.isFromShop = isFromShop;

		// Nothing is shown while the first-play flag is still set, including when it has never
		// been saved.
		if (Prefs.GetBoolean (PrefsKeys.isFirstPlay, true)) {
			return;
		}

		// Year, month and day are joined without padding. The same format is written by
		// OnTodayNoShow, so the two strings compare equal.
		string nowDate = DateTime.Now.Year.ToString () + DateTime.Now.Month.ToString () + DateTime.Now.Day.ToString ();

		// The default "Show", or any stored value other than today's string, lets the popup
		// continue.
		if (Prefs.GetString (PrefsKeys.PackageTodayNoShow, "Show") == nowDate && isDirect == false) {
			return;
		}

		if (isDirect == true) {
			todayNoShow.SetActive (false);
		} else {
			todayNoShow.SetActive (true);
			todayNoShowCheck.SetActive (false);
		}


        //Check all buy count
        int buyCount = 0;
        for (int i = 0; i < GameDataBase.GetInstance().packageDatase.Count; i++)
        {
            if (Common.mainUserInfo.package[GameDataBase.GetInstance().packageDatase[i].index])
            {
                buyCount++;
            }
        }

        if (GameDataBase.GetInstance().packageDatase.Count == buyCount)
        {
            // The object is destroyed only when the lobby holds no reference to a container,
            // matching OnClose.
            if (MainLobbyController._instance.packageShopContainer == null)
            {
                GameObject.Destroy(gameObject);
            }

            return;
        }


        
        // The int overload excludes the upper bound, so index is 1 to 99. With a probability of
        // 30, the values 1 to 30 show the popup, which is 30 of the 99 values.
        int index = UnityEngine.Random.Range(1, 100);

        bool IsViewPackage;

        if (index > Common.randomShowPackageProbability)
        {
            index = 0;
        } else {
            index = 1;
        }

        IsViewPackage = index != 0;

        if (isFromShop == false)
        {
            // Outside the shop, when the lobby has no container reference, the popup is always
            // shown and the roll is overridden.
            if (MainLobbyController._instance.packageShopContainer == null)
            {
                IsViewPackage = true;
            }
        }

        if (IsViewPackage == false && isFromShop == false)
        {
            return;
        }


        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }

        // The object's current local scale becomes the tween's end value before the tween is
        // reset.
        gameObject.GetComponent<TweenScale>().to = gameObject.transform.localScale;

        UIHelper.ResetForwardTweener(gameObject);

        SetPackageShop();
    }

    /// <summary>
    /// This rebuilds the list from scratch. It runs after initialize, after a repurchase attempt,
    /// and after a successful purchase, so a package bought just now drops out of the grid.
    /// </summary>
    public void SetPackageShop()
    {

		// The purchase-info button is shown only for Korean.
		if (Common.GetSystemLanguage () == LanguageType.Korean) {
			purchaseInfoObj.SetActive (true);
		} else {
			purchaseInfoObj.SetActive (false);
		}

        DestroyItems();

        int itemCount = 0;
        for (int i = 0; i < GameDataBase.GetInstance().packageDatase.Count; i++)
        {
            if (GameDataBase.GetInstance().packageDatase[i].isShow && Common.mainUserInfo.package[GameDataBase.GetInstance().packageDatase[i].index] == false)
            {
                GameObject item = Common.ResourceLoad("Prefabs/UI/PackageItemContainer", FileType.prefab, true) as GameObject;

                GameObject itemObj = NGUITools.AddChild(itemGrid.gameObject, item);

                PackageItemContainer itemContainer = itemObj.GetComponent<PackageItemContainer>();

                // Each item receives this object and the method name "OnPurchase" as its callback
                // target.
                itemContainer.SetItem(GameDataBase.GetInstance().packageDatase[i], gameObject, "OnPurchase");

                itemCount++;
            }
        }

        itemGrid.repositionNow = true;

        scrollView.ResetPosition();

        // With nothing left to offer, the popup closes itself.
        if (itemCount <= 0)
        {
            OnClose();
        }
    }

    public void DestroyItems()
    {
        // The child count is taken once, before any children are removed.
        int childCount = itemGrid.GetChildList().Count;

        for (int i = 0; i < childCount; i++)
        {
            GameObject destroy = itemGrid.GetChild(i).gameObject;

            itemGrid.RemoveChild(destroy.transform);

            GameObject.Destroy(destroy);
        }

        itemGrid.GetChildList().Clear();

        itemGrid.repositionNow = true;

        scrollView.ResetPosition();
    }

    public void OnClose()
    {
        // Hiding rather than destroying keeps the lobby's reference to this container usable.
        if (MainLobbyController._instance.packageShopContainer == null)
        {
            GameObject.Destroy(gameObject);
        }
        else {
            gameObject.SetActive(false);
        }
    }

    public void OnPurchase(PackageData packageData)
    {
        purchasePackageData = packageData;

        if (purchasePackageData == null)
        {
            return;
        }

        // If the package is already owned, the grid is rebuilt so it disappears and a rebuy notice
        // is shown. The store is not called.
        if (Common.mainUserInfo.package[purchasePackageData.index])
        {
            SetPackageShop();
            PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_ReBuyPackageDesc"), PopupType.MB_OK);
        }
        else {
            StartPurchase();
        }
    }

    public void StartPurchase()
    {
        // The loading panel stays up until one of the purchase callbacks or EndCloudSave turns it
        // off.
        if (MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.loadingTopPanel.SetActive(true);
        }
        else {
            Common.InGameManager.loadingTopPanel.SetActive(true);
        }

        InAppManager.Instance.StartPurchasePackage(purchasePackageData, SuccessPurchase, FailPurchase, CancelPurchase);
    }

    public void SuccessPurchase()
    {
        // The purchase is logged with the price and currency looked up by itemId in InAppManager's
        // detail table.
        FacebookManager.Instance.LogPurchase("BuyPackage", purchasePackageData.itemId, InAppManager.Instance.itemDetailDatase[purchasePackageData.itemId].itemPrice, InAppManager.Instance.itemDetailDatase[purchasePackageData.itemId].itemCurrency);
     
        // When game services are initialized, the refresh, the panel hide and the success dialog
        // move to EndCloudSave. It runs after the cloud save and reports the save result.
        if (EasyMobile.GameServices.IsInitialized())
        {
            // Items must be granted before purchasePackageData is cleared, because the grant reads
            // it.
            PurchasePackageCompleteAddItem();
            CloudSaveManager.Instance.CloudSave(gameObject, "EndCloudSave", true);
            purchasePackageData = null;
        }
        else {
            PurchasePackageCompleteAddItem();

            if (MainLobbyController._instance.packageShopContainer != null)
            {
                MainLobbyController._instance.loadingTopPanel.SetActive(false);
            }
            else {
                Common.InGameManager.loadingTopPanel.SetActive(false);
            }

            PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_BuyDialogSuccess"), PopupType.MB_OK);

            SetPackageShop();
        }
    }

    /// <summary>
    /// The data is cleared so a later callback cannot act on this package.
    /// </summary>
    public void FailPurchase()
    {
        if (MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.loadingTopPanel.SetActive(false);
        }
        else {
            Common.InGameManager.loadingTopPanel.SetActive(false);
        }

        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_PurchaseFail"), PopupType.MB_OK);

        purchasePackageData = null;
    }

    public void CancelPurchase()
    {
        if (MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.loadingTopPanel.SetActive(false);
        }
        else {
            Common.InGameManager.loadingTopPanel.SetActive(false);
        }

        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_PurchaseCancel"), PopupType.MB_OK);

        purchasePackageData = null;
    }

    public void EndCloudSave(string endCloudSaveResultDesc)
    {
        SetPackageShop();

        if (MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.loadingTopPanel.SetActive(false);
        }
        else {
            Common.InGameManager.loadingTopPanel.SetActive(false);
        }

        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_BuyDialogSuccess") + " \n" + endCloudSaveResultDesc, PopupType.MB_OK);
    }

    /// <summary>
    /// The package is marked owned first, so SetPackageShop and the repurchase check exclude it.
    /// Then each positive reward field is granted.
    /// </summary>
    public void PurchasePackageCompleteAddItem()
    {
        Common.mainUserInfo.package[purchasePackageData.index] = true;

        if (purchasePackageData.isNoAd)
        {
            Common.mainUserInfo.SetNoAdPurchased();

            AdMobMediationManager.Instance.HideBanner();
        }

        if (purchasePackageData.riflevalue > 0)
        {
            Common.mainUserInfo.BuyPackageItem(MainMenuTab.Rifle, purchasePackageData.riflevalue);
        }

        if (purchasePackageData.scopevalue > 0)
        {
            Common.mainUserInfo.BuyPackageItem(MainMenuTab.Sights, purchasePackageData.scopevalue);
        }

        if (purchasePackageData.bulletvalue > 0)
        {
            Common.mainUserInfo.BuyPackageItem(MainMenuTab.Bullet, purchasePackageData.bulletvalue);
        }

        if (purchasePackageData.armvalue > 0)
        {
            Common.mainUserInfo.BuyPackageItem(MainMenuTab.Gear, purchasePackageData.armvalue);
        }

        if (purchasePackageData.winditemvalue > 0)
        {
            Common.mainUserInfo.noWindItemCount += purchasePackageData.winditemvalue;
        }

        if (purchasePackageData.zoomitemvalue > 0)
        {
            Common.mainUserInfo.zoomItemCount += purchasePackageData.zoomitemvalue;
        }

        if (purchasePackageData.goldvalue > 0)
        {
            // Gold and cash are tagged with the package index.
            Common.mainUserInfo.SetUserGold(purchasePackageData.goldvalue, "PackageShopGold_" + purchasePackageData.index);
        }

        if (purchasePackageData.cashvalue > 0)
        {
            Common.mainUserInfo.SetUserCash(purchasePackageData.cashvalue, "PackageShopCash_" + purchasePackageData.index);
        }

        // The lobby's user info is refreshed only when the lobby holds this container.
        if (MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.UpdateUserInfo();
        }

        // Shop-opened popups refresh the equipment view. Without the lobby reference, that view is
        // found by searching the scene.
        if (isFromShop && MainLobbyController._instance.packageShopContainer != null)
        {
            MainLobbyController._instance.equipmentViewContainer.UpdateBuyPackageItem();
        }
        else if (isFromShop && MainLobbyController._instance.packageShopContainer == null)
        {
            EquipmentViewContainer equipmentViewContainer = GameObject.FindObjectOfType<EquipmentViewContainer>();
            equipmentViewContainer.UpdateBuyPackageItem();
        }
    }

	public void OnClickPurchaseInfoButton()
	{
		Application.OpenURL ("http://www.publisher.example/refundkr.html"); 
	}

	/// <summary>
	/// This toggles the checkmark. Checking it stores today's string, which suppresses non-direct
	/// opens for the rest of the day. Unchecking it writes "Show", which lets the popup appear
	/// again.
	/// </summary>
	public void OnTodayNoShow()
	{
		if (todayNoShowCheck.activeInHierarchy) {
			Prefs.SetString (PrefsKeys.PackageTodayNoShow, "Show");
			todayNoShowCheck.SetActive (false);
		} else {
			string nowDate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
			Prefs.SetString (PrefsKeys.PackageTodayNoShow, nowDate);

			todayNoShowCheck.SetActive (true);
		}
	}
}
