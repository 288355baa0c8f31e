using System;
using System.Collections.Generic;
using EasyMobile;

/// <summary>
/// Sends purchases to the store and keeps what the store reports about each product.
/// </summary>
public class InAppManager : Singleton<InAppManager>
{
    public class ItemDetail
    {
        public float itemPrice;
        public string itemCurrency;
    }

    // Store id -> the store's price text; empty until the store reports prices.
    public Dictionary<string, string> itemPrices = new Dictionary<string, string>();

    // Store id -> price and currency of the product the store sold.
    public Dictionary<string, ItemDetail> itemDetailDatase = new Dictionary<string, ItemDetail>();

    public void StartPurchase(ShopData shopData, Action success, Action fail, Action cancel)
    {
        Purchase(shopData.itemId, success, fail);
    }

    public void StartPurchasePackage(PackageData packageData, Action success, Action fail, Action cancel)
    {
        Purchase(packageData.itemId, success, fail);
    }

    private void Purchase(string itemId, Action success, Action fail)
    {
        InAppPurchasing.Purchase(itemId, product =>
        {
            itemDetailDatase[itemId] = new ItemDetail { itemPrice = product.Price, itemCurrency = product.Currency };
            success();
        }, product => fail());
    }
}
