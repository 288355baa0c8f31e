using UnityEngine;

/// <summary>
/// One package in the package shop: its name, its price and a buy button.
/// </summary>
public class PackageItemContainer : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel priceLabel;

    private PackageData packageData;
    private GameObject eventListenerObject;
    private string listenerFuncName;

    public void SetItem(PackageData packageData, GameObject eventListenerObject, string listenerFuncName)
    {
        this.packageData = packageData;
        this.eventListenerObject = eventListenerObject;
        this.listenerFuncName = listenerFuncName;

        nameLabel.text = StringDatabase.GetString("PACKAGE_" + packageData.index);

        // The store's price, or the localized default when the store has none or a placeholder.
        string price;
        if (!InAppManager.Instance.itemPrices.TryGetValue(packageData.itemId, out price) || string.IsNullOrEmpty(price) || price == "0.99 $" || price == "Error")
            price = StringDatabase.GetString(packageData.localPrice);
        priceLabel.text = price;
    }

    public void OnClickBuy()
    {
        eventListenerObject.SendMessage(listenerFuncName, packageData, SendMessageOptions.DontRequireReceiver);
    }
}
