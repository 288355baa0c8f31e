/*
 * Fills one shop entry's widgets from a ShopData and handles its buy button. SetItem must run
 * first, since it stores the item and listener that the click handlers use. OnClickBuyItem checks
 * gold affordability and may ask for confirmation, and BuyItem then hands the item to the
 * listener.
 */
using UnityEngine;
using Assets.Scripts.Util;

public class ChargeItemContainer : MonoBehaviour {

	public GameObject bonusValue;
	public UISprite valueIcon;
	public UISprite priceIcon;
	public UILabel valueLabel;
	public UILabel bonusLabel;
	public UILabel priceCashLabel;
	public UILabel priceInAppLabel;

	private ShopData shopData;
	private GameObject eventListenerObject;
	private string listenerFuncName;

	public void SetItem(ShopData shopData, GameObject eventListenerObject, string listenerFuncName)
	{
		this.shopData = shopData;
		this.eventListenerObject = eventListenerObject;
		this.listenerFuncName = listenerFuncName;

		// The bonus line appears only for a positive bonus; zero or a negative value hides it.
		if (shopData.bonus > 0)
		{
			bonusValue.SetActive(true);
			// Reads as (value + bonus), with the bonus part wrapped in an NGUI color tag that [-]
			// closes.
			bonusLabel.text = "(" + FMUtil.FormatComma(shopData.value) + " + [FFB900FF]" + FMUtil.FormatComma(shopData.bonusValue)  + "[-])";
		}else
		{
			bonusValue.SetActive(false);
		}

		if(shopData.type == ShopData.ChargeType._InApp)
		{
			valueIcon.spriteName = "cash";
			priceIcon.gameObject.SetActive(false);
			priceCashLabel.gameObject.SetActive(false);
			priceInAppLabel.gameObject.SetActive(true);
			string _itemPrice = "";
			// The store-reported price is used when one exists for this itemId; otherwise the
			// localized localPrice string is used.
			if (InAppManager.Instance.itemPrices.Count == 0 || !InAppManager.Instance.itemPrices.ContainsKey(shopData.itemId))
			{

				_itemPrice = StringDatabase.GetString(shopData.localPrice);
			}else
			{

				_itemPrice = InAppManager.Instance.itemPrices[shopData.itemId];
			}

			// A null, empty or "Error" result, or the exact text "0.99 $", also falls back to the
			// localized price.
			if (_itemPrice == null || _itemPrice == "0.99 $" || _itemPrice == "" || _itemPrice == "Error")
			{
				priceInAppLabel.text = StringDatabase.GetString(shopData.localPrice);
			}else
			{
				priceInAppLabel.text = _itemPrice;
			}

		}else if(shopData.type == ShopData.ChargeType._Gold)
		{
			valueIcon.spriteName = "coin";
			priceIcon.gameObject.SetActive(true);
			priceCashLabel.gameObject.SetActive(true);
			priceInAppLabel.gameObject.SetActive(false);
			priceCashLabel.text = FMUtil.FormatComma(shopData.price); 
		}

		valueLabel.text =  FMUtil.FormatComma(shopData.totalValue); 
	}

	public void OnClickBuyItem()
	{
		// A gold item that costs more than the player's cash opens a dialog wired to OnCashCharge
		// instead of buying.
		if (shopData.type == ShopData.ChargeType._Gold && shopData.price > Common.mainUserInfo.cash)
		{
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughCashDesc"), PopupType.MB_OKCancle, this.gameObject, "OnCashCharge");
			return;
		}

		string msg = "";
		if (shopData.type == ShopData.ChargeType._Gold)
		{
			msg = string.Format(StringDatabase.GetString("UI_ShopBuyGoldDesc"), FMUtil.FormatComma(shopData.totalValue));
			// Gold purchases run BuyItem only after the player confirms the dialog.
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), msg, PopupType.MB_OKCancle, this.gameObject, "BuyItem");
		}else
		{
			BuyItem();
		}
	}

	public void BuyItem()
	{
		// The ShopData goes to the listener by SendMessage, and no error is raised if nothing
		// receives it.
		if(eventListenerObject != null && listenerFuncName != "")
			eventListenerObject.SendMessage(listenerFuncName, shopData, SendMessageOptions.DontRequireReceiver);
	}

	public void OnCashCharge()
	{
		// Expects the listener to carry a ChargeShopContainer, which is reopened on the _Dia type
		// with its own stored settings.
		ChargeShopContainer s = eventListenerObject.GetComponent<ChargeShopContainer>();
		s.SetShopData(ShopData.ChargeType._Dia, s.eventListenerObject, s.listenerFuncName, s.objDestroy);
	}
}
