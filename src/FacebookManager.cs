using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Sends the game's analytics events and purchases to Facebook.
/// </summary>
public class FacebookManager : Singleton<FacebookManager>
{
    public void Initialize()
    {
        FB.Init();
    }

    /// <summary>
    /// An event goes to Facebook only when logFacebook is set.
    /// </summary>
    public void LogAppEvent(string eventName, string description, string label, bool logFacebook)
    {
        if (logFacebook)
            FB.LogAppEvent(eventName, null, new Dictionary<string, object> { { "description", description }, { "label", label } });
    }

    public void LogAppEventBuyItem(string eventName, string itemType, string description, int price)
    {
        FB.LogAppEvent(eventName, price, new Dictionary<string, object> { { "itemType", itemType }, { "description", description } });
    }

    public void LogPurchase(string eventName, string itemId, float price, string currency)
    {
        FB.LogPurchase(price, currency, new Dictionary<string, object> { { "eventName", eventName }, { "itemId", itemId } });
    }
}
