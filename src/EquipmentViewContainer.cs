/*
 * Runs the equipment shop and loadout screen for rifles, bullets, sights, gear and help items. A
 * main tab picks the item kind and a sub tab picks a filter; ResetMenu then rebuilds the icon grid
 * from the game database and selects one icon. OnSelectedItem fills in the detail panel, stat
 * marks, 3D preview and buy, use or repair buttons, and caches the item's price and repair cost in
 * private fields. OnBuyItem, OnRifleRepair and SetEquipItem then read nowSelectedItem's name and
 * those cached fields, so a selection must come first. Tapping the same icon a second time starts
 * a purchase, and the isBuyItem flag stops BuyItem's own re-selection from starting another one.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Util;
using EasyMobile;

/// <summary>
/// Buttons, dialogs and child shops call several public methods by name string ("OnSelectedItem",
/// "BuyItem", "RifleRepair", "OnCharge", "UpdateUserCoin", "EndCloudSave"), so renaming any of them
/// silently breaks those callbacks.
/// </summary>
public class EquipmentViewContainer : MonoBehaviour
{
	// 주무기/보조무기/아머 등 상단 메뉴 버튼들
	public MainMenuTab currentMainTab;

	// 기본/프리미엄/보유아이템 등 하단 메뉴 버튼들
	public SubMenuTab currentSubTab;

	/// <summary>
	/// Indexed by (int)MainMenuTab, so the array order must match the enum order, and each button
	/// needs "SelectedBG" and "UnSelectedBG" children.
	/// </summary>
	public GameObject[] mainButtons;
	/// <summary>
	/// Indexed by (int)SubMenuTab; element 0 is the sub tab forced on every main-tab switch, and
	/// each button needs a "SelectedBG" child.
	/// </summary>
	public GameObject[] subButtons;

	public UIScrollView itemIconScrollView;
	public UILabel itemBigName;
	public UILabel bulletRemainCountLabel;
	public UILabel helpItemDescLabel;
	public UILabel HelpItemRemainCountLabel;

	public UIButton rifleUseButton;
	public UIButton rifleBuyButton;
	public UIButton defaultUseButton;
	public UIButton defaultBuyButton;
	public UIButton autoRepairButton;
	public UIButton repairButton;
	public UIButton helpItemBuyButton;

	public UIGrid abilityGrid;
	public UIGrid itemIconGrid;
	public UIGrid helpItemGrid;

	/// <summary>
	/// Each ability mark needs "Value", "DownDiffLabel" and "UPDiffLabel" children; the first holds
	/// the item's own stat and the other two hold its difference from the equipped item.
	/// </summary>
	public GameObject abilityPowerMark;
	public GameObject abilityreloadSpeedMark;
	public GameObject abilitySubWindMark;
	public GameObject abilityZoomInMark;
	public GameObject abilityWinBonusMark;
	public GameObject abilityLoseBonusMark;

	public GameObject abilityBG;
	public GameObject autoRepairCheckBoxUp;
	public GameObject abilityHelpInfoPopup;

	/// <summary>
	/// The icon GameObject last selected; its name is parsed as the item index by the buy, equip
	/// and repair paths, so it must hold an integer string.
	/// </summary>
	public GameObject nowSelectedItem;

	public Transform rifleViewModelPoint;
	public Transform bulletViewModelPoint;
	public Transform scopeViewModelPoint;
	public Transform gearViewModelPoint;
	/// <summary>
	/// Holds the single preview model; every new preview destroys the previous one first, so at
	/// most one stays alive.
	/// </summary>
	public GameObject nowModelInView;

	public GameObject mainItemGroup;
	public GameObject helpItemGroup;

	public GameObject centerPopupAttachUI;
	public GameObject closeButton;
	public UILabel userCashLabel;
	public UILabel userGoldLabel;

	/// <summary>
	/// Receives closeEventListenerFuntion through SendMessage when the screen closes.
	/// </summary>
	public GameObject closeEventListener;
	public string closeEventListenerFuntion;

	/// <summary>
	/// Price cached by the last selection; only one of the pair is set, and both stay zero for
	/// owned or package items, in which case OnBuyItem looks the price up again.
	/// </summary>
	private int buyItemGold = 0;
	private int buyItemCash = 0;
	/// <summary>
	/// -1 marks a rifle whose database durability is -1 (repair shown as free), 0 means nothing to
	/// pay, and a positive value is the cost in rifleRepairBuyType's currency.
	/// </summary>
	private int rifleRepairPrice = 0;
	/// <summary>
	/// BuyType.Size is used as "no repair currency", which makes OnRifleRepair return at once.
	/// </summary>
	private BuyType rifleRepairBuyType = BuyType.Size;
	/// <summary>
	/// Remembers which currency ran short so the "OnCharge" dialog callback opens the matching
	/// charge shop.
	/// </summary>
	private ShopData.ChargeType chargeTargetName = ShopData.ChargeType._Gold;
	/// <summary>
	/// Rifle whose repair is priced; refreshed on every rifle selection and passed as-is to the
	/// repair call.
	/// </summary>
	private RifleData repairRifleData;

	/// <summary>
	/// Counts icons added during the current ResetMenu; zero means the next icon added becomes the
	/// default selection.
	/// </summary>
	private int subTabShowFirstItemCount = 0;
	/// <summary>
	/// Icon selected after the grid is rebuilt: the equipped item if it passed the filter,
	/// otherwise the first icon added.
	/// </summary>
	private GameObject subTabShowFirstItemObject;

	/// <summary>
	/// Set by BuyItem just before it re-selects the bought item, so that one re-selection is not
	/// taken as a second tap; the re-selection clears it again.
	/// </summary>
	private bool isBuyItem = false;

	void Awake ()
	{
		// With closeButton just deactivated, activeInHierarchy is false, so the UpdateUserCoin
		// call below leaves the coin labels unchanged.
		closeButton.SetActive(false);
		UpdateUserCoin();
	}
	
	void Start ()
	{
		abilityHelpInfoPopup.SetActive(false);
	}

	/// <summary>
	/// Runs each time the screen is shown: it returns to the Rifle and Standard tabs and the main
	/// item group, but does not rebuild the grid or clear nowSelectedItem.
	/// </summary>
	void OnEnable ()
	{
		abilityHelpInfoPopup.SetActive(false);

		currentMainTab = MainMenuTab.Rifle;
		currentSubTab = SubMenuTab.Standard;

		mainItemGroup.SetActive(true);
		helpItemGroup.SetActive(false);
		abilityBG.SetActive(false);
		isBuyItem = false;
	}

	/// <summary>
	/// Rewinding the tweener before activation makes the popup's opening animation play again on
	/// every open.
	/// </summary>
	public void OnOpenAbilityInfoPopup()
	{
		UIHelper.ResetForwardTweener(abilityHelpInfoPopup, true);
		abilityHelpInfoPopup.SetActive(true);
	}

	public void OnCloseAbilityInfoPopup()
	{
		abilityHelpInfoPopup.SetActive(false);
	}
	

	/// <summary>
	/// The tab button's GameObject name is parsed as a MainMenuTab, so the names must match the
	/// enum names exactly. The method highlights the chosen button and then either builds the
	/// help-item list or rebuilds the normal grid.
	/// </summary>
	public void OnSelectedMainTab (GameObject selectedTab)
	{		
		MainMenuTab tabToActivate = EnumUtil<MainMenuTab>.Parse(selectedTab.name);
		
		currentMainTab = tabToActivate;

		
		foreach(GameObject packObj in mainButtons) {
			packObj.transform.Find("SelectedBG").gameObject.SetActive(false);
			packObj.transform.Find("UnSelectedBG").gameObject.SetActive(true);
		}

		// Only the chosen button is switched to its selected look, after the loop above has reset
		// every button.
		mainButtons[(int)tabToActivate].transform.Find("SelectedBG").gameObject.SetActive(true);
		mainButtons[(int)tabToActivate].transform.Find("UnSelectedBG").gameObject.SetActive(false);


		if(tabToActivate == MainMenuTab.HelpItem)
		{
			mainItemGroup.SetActive(false);
			helpItemGroup.SetActive(true);

			// HelpItem uses its own grid and container type, so ResetMenu is not called on this
			// path.
			OnSelectedHelpItemMainTab();
		}
		else
		{
			mainItemGroup.SetActive(true);
			helpItemGroup.SetActive(false);

			// Every switch to a non-help tab restarts on the first sub tab, which rebuilds the
			// grid through OnSelectedSubTab and ResetMenu.
			OnSelectedSubTab(subButtons[0]);
		}
	}
	
	/// <summary>
	/// Like the main tab, the button name must parse as a SubMenuTab; only "SelectedBG" is toggled,
	/// and ResetMenu then rebuilds the grid with the new filter.
	/// </summary>
	public void OnSelectedSubTab (GameObject selectedTab)
	{		
		SubMenuTab tabToActivate = EnumUtil<SubMenuTab>.Parse(selectedTab.name);
		currentSubTab = tabToActivate;

		foreach(GameObject packObj in subButtons) {
			packObj.transform.Find("SelectedBG").gameObject.SetActive(false);
		}

		subButtons[(int)tabToActivate].transform.Find("SelectedBG").gameObject.SetActive(true);

		ResetMenu();
	}

	/// <summary>
	/// Shows the detail panel for a clicked icon, and buys it if the same icon is tapped twice. The
	/// icon name must be an integer string, because int.Parse throws otherwise.
	/// </summary>
	public void OnSelectedItem(GameObject selectedItem)
	{	
		// Clears the cached prices and repair state so nothing carries over from the previous
		// item; only the unowned-item branches below set them again.
		buyItemGold = 0;
		buyItemCash = 0;
		rifleRepairPrice = 0;
		rifleRepairBuyType = BuyType.Size;

		int itemnum = int.Parse(selectedItem.name);

		if(null != nowSelectedItem)
		{
			nowSelectedItem.transform.Find("SelectedLine").gameObject.SetActive(false);
		}

		// The old icon's highlight is turned off above before this one is lit, so only one icon
		// shows "SelectedLine".
		selectedItem.transform.Find("SelectedLine").gameObject.SetActive(true);

		// A second tap on the same icon tries to buy it, but only when the index is above 0, the
		// item is not owned and the user's level meets limitLevel; index 0 is never bought this
		// way.
		if(nowSelectedItem == selectedItem && !isBuyItem)
		{
			ItemIconContainer itemIconContainer = selectedItem.GetComponent<ItemIconContainer>();

			if(currentMainTab == MainMenuTab.Rifle)
			{
				RifleData rifle = (RifleData)itemIconContainer.itemData;

				// A rifle counts as not owned when its durability entry is -1 or lower.
				if(rifle.index > 0 && Common.mainUserInfo.riffleDurability[rifle.index] <= -1 && Common.mainUserInfo.level >= rifle.limitLevel)
				{
					OnBuyItem();
				}
			}
			else if(currentMainTab == MainMenuTab.Bullet)
			{
				BulletData bullet = (BulletData)itemIconContainer.itemData;

				// Bullets are consumable, so a count of 0 or less counts as not owned and can be
				// bought again.
				if(bullet.index > 0 && Common.mainUserInfo.bulletCount[bullet.index] <= 0 && bullet.limitLevel <= Common.mainUserInfo.level)
				{
					OnBuyItem();
				}
			}
			else if(currentMainTab == MainMenuTab.Sights)
			{
				ScopeData scope = (ScopeData)itemIconContainer.itemData;
				
				// Sights and gear ownership are plain bool arrays indexed by item index.
				if(scope.index > 0 && !Common.mainUserInfo.scope[scope.index] && scope.limitLevel <= Common.mainUserInfo.level)
				{
					OnBuyItem();
				}
			}
			else if(currentMainTab == MainMenuTab.Gear)
			{
				ArmData arm = (ArmData)itemIconContainer.itemData;
				
				if(arm.index > 0 && !Common.mainUserInfo.arm[arm.index] && arm.limitLevel <= Common.mainUserInfo.level)
				{
					OnBuyItem();
				}
			}
		}
		else
		{
			// A first tap on a different icon, or the one re-selection after BuyItem, lands here
			// and clears the purchase flag.
			isBuyItem = false;
		}

		nowSelectedItem = selectedItem;
		ItemIconContainer nowItemIconContainer = selectedItem.GetComponent<ItemIconContainer>();

		// All marks start hidden, and each branch below turns on only the stats that are above
		// zero.
		abilityPowerMark.SetActive(false);
		abilityreloadSpeedMark.SetActive(false);
		abilitySubWindMark.SetActive(false);
		abilityZoomInMark.SetActive(false);
		abilityWinBonusMark.SetActive(false);
		abilityLoseBonusMark.SetActive(false);
		abilityBG.SetActive(false);
		bulletRemainCountLabel.gameObject.SetActive(false);

		if(currentMainTab == MainMenuTab.Rifle)
		{
			SoundManager.Instance.PlaySFX("std_use_rifle");

			RifleData rifle = (RifleData)nowItemIconContainer.itemData;

			itemBigName.text = StringDatabase.GetString("RIFLE_" + rifle.index);
			
			if(rifle.power > 0)
			{
				abilityPowerMark.SetActive(true);
				// The "+#%" format multiplies by 100, so a power of 0.15 reads "+15%".
				abilityPowerMark.transform.Find("Value").GetComponent<UILabel>().text = rifle.power.ToString("+#%");
			}
	
			if(rifle.reloadSpeed > 0)
			{
				abilityreloadSpeedMark.SetActive(true);
				abilityreloadSpeedMark.transform.Find("Value").GetComponent<UILabel>().text = rifle.reloadSpeed.ToString("+#%");
			}			

			// Asks the grid to lay out again so that hidden marks leave no gaps.
			abilityGrid.repositionNow = true;

			// Default repair display (no check mark, 100% in green, price 0), which the owned
			// branch below overwrites.
			autoRepairButton.transform.Find("CheckBoxUpBG").gameObject.SetActive(false);
			repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().text = "100%";
			repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().color = Color.green;
			repairButton.transform.Find("Value").gameObject.SetActive(true);
			repairButton.transform.Find("FreeValue").gameObject.SetActive(false);
			repairButton.transform.Find("Value").GetComponent<UILabel>().text = "0";

			repairRifleData = GameDataBase.GetInstance().GetRifleData(int.Parse(nowSelectedItem.name));

			// Dia cost takes priority over gold; when both are 0 the repair currency stays Size
			// and repair is blocked.
			if(repairRifleData.repairDurabilityDia > 0)
			{
				rifleRepairBuyType = BuyType.Dia;
				repairButton.transform.Find("Value/UpBG").GetComponent<UISprite>().spriteName = "cash";
			}
			else if(repairRifleData.repairDurabilityGold > 0)
			{
				rifleRepairBuyType = BuyType.Gold;
				repairButton.transform.Find("Value/UpBG").GetComponent<UISprite>().spriteName = "coin";
			}
			else
			{
				rifleRepairBuyType = BuyType.Size;
				repairButton.transform.Find("Value/UpBG").GetComponent<UISprite>().spriteName = "coin";
			}

			// A rifle counts as usable when it is owned (durability above -1) and either the level
			// requirement is met or it is a package item, so an owned package rifle is usable
			// below its limit level.
			if((Common.mainUserInfo.riffleDurability[rifle.index] > -1 && Common.mainUserInfo.level >= rifle.limitLevel) || (Common.mainUserInfo.riffleDurability[rifle.index] > -1 && rifle.isPackageItem == true))
			{
				rifleBuyButton.transform.Find("PackageLabel").gameObject.SetActive(false);

				rifleUseButton.gameObject.SetActive(true);
				rifleBuyButton.gameObject.SetActive(false);

				autoRepairButton.isEnabled = true;
				// Manual repair is disabled while auto repair is on.
				repairButton.isEnabled = !Common.mainUserInfo.isAutoRepair;

				repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().text = Common.mainUserInfo.riffleDurability[rifle.index].ToString() + "%";
				// Color.Lerp clamps its fraction to 0–1, so durability 50 gives a colour halfway
				// from black to green, and 100 or more gives full green.
				repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().color = Color.Lerp(Color.black, Color.green, Common.mainUserInfo.riffleDurability[rifle.index] / 100f);
				repairButton.transform.Find("Value").gameObject.SetActive(true);
				repairButton.transform.Find("FreeValue").gameObject.SetActive(false);
				repairButton.transform.Find("Value").GetComponent<UILabel>().text = "0";

				autoRepairButton.transform.Find("CheckBoxUpBG").gameObject.SetActive(Common.mainUserInfo.isAutoRepair);
				
				// The equipped rifle gets a disabled button with the "Equipped" caption; other
				// owned rifles get an active "Use" button.
				if(Common.mainUserInfo.currentRiffleIndex == rifle.index)
				{
					rifleUseButton.isEnabled = false;
					rifleUseButton.GetComponentInChildren<UILabel>().text = StringDatabase.GetString("UI_Equipped");
				}
				else
				{
					rifleUseButton.isEnabled = true;
					rifleUseButton.GetComponentInChildren<UILabel>().text = StringDatabase.GetString("UI_Use");
				}

				// A database durability of -1 marks a rifle that does not wear; the -1 price sends
				// the display to the free branch below.
				if(GameDataBase.GetInstance().GetRifleData(int.Parse(nowSelectedItem.name)).durability == -1)
				{
					rifleRepairPrice = -1;
				}
				else if(Common.mainUserInfo.riffleDurability[int.Parse(nowSelectedItem.name)] < 100 && rifleRepairBuyType == BuyType.Dia)
				{
					rifleRepairPrice = repairRifleData.GetRepairPriceDia(Common.mainUserInfo.riffleDurability[int.Parse(nowSelectedItem.name)]);
				}
				else if(Common.mainUserInfo.riffleDurability[int.Parse(nowSelectedItem.name)] < 100 && rifleRepairBuyType == BuyType.Gold)
				{
					rifleRepairPrice = repairRifleData.GetRepairPriceGold(Common.mainUserInfo.riffleDurability[int.Parse(nowSelectedItem.name)]);
				}
				else
				{
					rifleRepairPrice = 0;
				}
			}
			else
			{
				// Reached for unowned rifles, and for owned non-package rifles still above the
				// user's level; both repair controls are disabled.
				rifleBuyButton.gameObject.SetActive(true);
				rifleUseButton.gameObject.SetActive(false);

				repairButton.isEnabled = false;
				autoRepairButton.isEnabled = false;

				rifleBuyButton.isEnabled = true;

				// Package rifles show only the package label, and no price is cached, so OnBuyItem
				// sends them to the package shop.
				if(rifle.isPackageItem == true)
				{
					rifleBuyButton.transform.Find("PackageLabel").gameObject.SetActive(true);
					rifleBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(false);
					rifleBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(false);
				}
				else
				{
					rifleBuyButton.transform.Find("PackageLabel").gameObject.SetActive(false);

					// A level lock disables the buy button but the price below is still shown.
					if(rifle.limitLevel > Common.mainUserInfo.level)
					{
						rifleBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(true);
						rifleBuyButton.transform.Find("LimitedLabel").GetComponent<UILabel>().text = "LV." + rifle.limitLevel;

						rifleBuyButton.isEnabled = false;
					}
					else
					{
						rifleBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(false);
					}
					
					// A gold price of 0 means the rifle is sold for dia, shown with the "cash"
					// icon.
					if(rifle.gold == 0)
					{
						rifleBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(true);
						// "#,###" turns 1500 into "1,500", and a price of 0 into an empty string.
						rifleBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = rifle.dia.ToString("#,###");
						rifleBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "cash";
						
						buyItemGold = 0;
						buyItemCash = rifle.dia;
					}
					else
					{
						rifleBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(true);
						rifleBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = rifle.gold.ToString("#,###");
						rifleBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "coin";

						buyItemGold = rifle.gold;
						buyItemCash = 0;
					}
				}
			}

			//무기일때
			if(rifleRepairPrice != -1)
			{			
				// Any real price, including 0 for a full rifle, is shown with thousands
				// separators.
				repairButton.transform.Find("Value").gameObject.SetActive(true);
				repairButton.transform.Find("FreeValue").gameObject.SetActive(false);
				repairButton.transform.Find("Value").GetComponent<UILabel>().text = FMUtil.FormatComma(rifleRepairPrice);
			}
			else
			{
				// The rifle does not wear, so repair and auto repair are disabled and the panel
				// shows "free" with a fixed 100%.
				autoRepairButton.isEnabled = false;
				repairButton.isEnabled = false;
				
				defaultBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "none";
				repairButton.transform.Find("Value").gameObject.SetActive(false);
				repairButton.transform.Find("FreeValue").gameObject.SetActive(true);
				repairButton.transform.Find("FreeValue").GetComponent<UILabel>().text = StringDatabase.GetString("UI_Free");

				repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().text = "100%";
				repairButton.transform.Find("DurabilityLabel").GetComponent<UILabel>().color = Color.green;
			}		


			// Destroys the previous preview first so that only one model stays mounted.
			if(null != nowModelInView)
			{
				Destroy(nowModelInView);
			}	
			// Loads the prefab and instantiates it under the rifle mount; the transform resets
			// below make it sit exactly at the mount's origin.
			nowModelInView = Common.ResourceLoad("Prefabs/Rifle/" + rifle.prefName, FileType.prefab, true) as GameObject;		
			nowModelInView = Instantiate(nowModelInView, rifleViewModelPoint);
			nowModelInView.transform.localRotation = Quaternion.identity;
			nowModelInView.transform.localPosition = Vector3.zero;
			nowModelInView.transform.localScale = Vector3.one;
			// Restarts the mount animation from time 0 on layer 0, so it plays again on every
			// selection.
			rifleViewModelPoint.GetComponent<Animator>().Play("Rifle_ModelPointsAnimation", 0, 0);

			// The equipped rifle is the baseline for the difference labels.
			RifleData currRifle = GameDataBase.GetInstance().GetRifleData(Common.mainUserInfo.currentRiffleIndex);

			// The difference is equipped minus candidate: with 0.30 equipped power and 0.20
			// candidate power, 0.10 appears as a 10% "down" difference.
			ResetDiffDataValue(abilityPowerMark, currRifle.power - rifle.power);
			ResetDiffDataValue(abilityreloadSpeedMark, currRifle.reloadSpeed - rifle.reloadSpeed);	
		}
		else if(currentMainTab == MainMenuTab.Bullet)
		{
			SoundManager.Instance.PlaySFX("std_use_bullet");

			BulletData bullet = (BulletData)nowItemIconContainer.itemData;
			BulletData currBullet = GameDataBase.GetInstance().GetBulletData(Common.mainUserInfo.currentBulletIndex);

			itemBigName.text = StringDatabase.GetString("BULLET_" + bullet.index);

			// The arguments are six candidate stats followed by the same six stats of the equipped
			// item; bullets supply power and wind reduction, and 0 elsewhere.
			SetModelViewInfoWithOutRifle(ItemType.Bullet, bullet, (Common.mainUserInfo.bulletCount[bullet.index] > 0), (Common.mainUserInfo.currentBulletIndex == bullet.index), bullet.power, 0, bullet.decreaseWind, 0, 0, 0, currBullet.power, 0, currBullet.decreaseWind, 0, 0, 0);

			bulletRemainCountLabel.gameObject.SetActive(true);

			// Bullet 0 shows "free", an owned bullet shows its count as "x25" for 25, and an empty
			// stock hides the label.
			if(bullet.index == 0)
			{
				bulletRemainCountLabel.text = StringDatabase.GetString("UI_Free");
			}
			else if(Common.mainUserInfo.bulletCount[bullet.index] > 0)
			{
				bulletRemainCountLabel.text = Common.mainUserInfo.bulletCount[bullet.index].ToString("x#");
			}
			else
			{
				bulletRemainCountLabel.gameObject.SetActive(false);
			}
		}
		else if(currentMainTab == MainMenuTab.Sights)
		{
			SoundManager.Instance.PlaySFX("std_use_scope");

			ScopeData scope = (ScopeData)nowItemIconContainer.itemData;
			ScopeData currScope = GameDataBase.GetInstance().GetScopeData(Common.mainUserInfo.currentScopeIndex);

			itemBigName.text = StringDatabase.GetString("SIGHTS_" + scope.index);

			// Sights supply only zoom; ownership comes from the scope bool array.
			SetModelViewInfoWithOutRifle(ItemType.Sights, scope, Common.mainUserInfo.scope[scope.index], (Common.mainUserInfo.currentScopeIndex == scope.index), 0, 0, 0, scope.zoom, 0, 0, 0, 0, 0, currScope.zoom, 0, 0);
		}
		else if(currentMainTab == MainMenuTab.Gear)
		{
			SoundManager.Instance.PlaySFX("std_use_arm");

			ArmData arm = (ArmData)nowItemIconContainer.itemData;
			ArmData currArm = GameDataBase.GetInstance().GetArmData(Common.mainUserInfo.currentArmIndex);

			itemBigName.text = StringDatabase.GetString("GEAR_" + arm.index);

			// Gear supplies only the win and lose bonuses.
			SetModelViewInfoWithOutRifle(ItemType.Gear, arm, Common.mainUserInfo.arm[arm.index], (Common.mainUserInfo.currentArmIndex == arm.index), 0, 0, 0, 0, arm.winBonus, arm.loseBonus, 0, 0, 0, 0, currArm.winBonus, currArm.loseBonus);
		}
	}

	
	/// <summary>
	/// Shared by the non-rifle kinds: fills the ability marks, the default use or buy button and
	/// the preview. The caller must hide all marks first, because this method only turns marks on.
	/// </summary>
	public void SetModelViewInfoWithOutRifle(ItemType itemType, ItemData itemData, bool isHaveItem, bool isEquip, float power, float reload, float subWind, float zoom, float winBonus, float loseBonus,
	                                         float curr_power, float curr_reload, float curr_subWind, float curr_zoom, float curr_winBonus, float curr_loseBonus)
	{
		// Clears the price cache; only the priced buy branch below sets it again.
		buyItemGold = 0;
		buyItemCash = 0;

		if(power > 0)
		{
			abilityPowerMark.SetActive(true);
			abilityPowerMark.transform.Find("Value").GetComponent<UILabel>().text = power.ToString("+#%");

			// Each shown mark also gets its difference from the equipped item; see
			// ResetDiffDataValue for the sign rule.
			ResetDiffDataValue(abilityPowerMark, curr_power - power); 
		}

		if(reload > 0)
		{
			abilityreloadSpeedMark.SetActive(true);
			abilityreloadSpeedMark.transform.Find("Value").GetComponent<UILabel>().text = reload.ToString("+#%");

			ResetDiffDataValue(abilityreloadSpeedMark, curr_reload - reload);	
		}

		if(subWind > 0)
		{
			abilitySubWindMark.SetActive(true);
			abilitySubWindMark.transform.Find("Value").GetComponent<UILabel>().text = subWind.ToString("+#%");
 
			ResetDiffDataValue(abilitySubWindMark, curr_subWind - subWind);	
		}
		
		if(zoom > 0)
		{
			abilityZoomInMark.SetActive(true);
			abilityZoomInMark.transform.Find("Value").GetComponent<UILabel>().text = zoom.ToString("+#%");

			ResetDiffDataValue(abilityZoomInMark, curr_zoom - zoom);	
		}
		
		if(winBonus > 0)
		{
			abilityWinBonusMark.SetActive(true);
			abilityWinBonusMark.transform.Find("Value").GetComponent<UILabel>().text = winBonus.ToString("+#%");

			ResetDiffDataValue(abilityWinBonusMark, curr_winBonus - winBonus);	
		}
		
		if(loseBonus > 0)
		{
			abilityLoseBonusMark.SetActive(true);
			abilityLoseBonusMark.transform.Find("Value").GetComponent<UILabel>().text = loseBonus.ToString("+#%");

			ResetDiffDataValue(abilityLoseBonusMark, curr_loseBonus - loseBonus);	
		}

		abilityGrid.repositionNow = true;

		// Uses the same ownership and level rule as rifles: owned and either level-qualified or a
		// package item.
		if((isHaveItem && Common.mainUserInfo.level >= itemData.limitLevel) || (isHaveItem && itemData.isPackageItem == true))
		{
			defaultBuyButton.transform.Find("PackageLabel").gameObject.SetActive(false);

			defaultBuyButton.gameObject.SetActive(false);
			defaultUseButton.gameObject.SetActive(true);

			// An equipped item gets a disabled "Equipped" button; otherwise "Use" is enabled.
			if(isEquip)
			{
				defaultUseButton.isEnabled = false;
				defaultUseButton.GetComponentInChildren<UILabel>().text = StringDatabase.GetString("UI_Equipped");
			}
			else
			{
				defaultUseButton.isEnabled = true;
				defaultUseButton.GetComponentInChildren<UILabel>().text = StringDatabase.GetString("UI_Use");
			}
		}
		else
		{
			defaultBuyButton.gameObject.SetActive(true);
			defaultBuyButton.isEnabled = true;
			defaultUseButton.gameObject.SetActive(false);

			// Package items show only the package label and cache no price, so OnBuyItem sends
			// them to the package shop.
			if(itemData.isPackageItem == true)
			{
				defaultBuyButton.transform.Find("PackageLabel").gameObject.SetActive(true);
				defaultBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(false);
				defaultBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(false);
			}
			else
			{
				defaultBuyButton.transform.Find("PackageLabel").gameObject.SetActive(false);

				// A level lock disables the button but still shows the price.
				if(itemData.limitLevel > Common.mainUserInfo.level)
				{
					defaultBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(true);
					defaultBuyButton.transform.Find("LimitedLabel").GetComponent<UILabel>().text = "LV." + itemData.limitLevel;
					
					defaultBuyButton.isEnabled = false;
				}
				else
				{
					defaultBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(false);
				}
				
				// A gold price of 0 means the item is priced in dia; 0 in both shows an empty
				// label and caches nothing.
				if(itemData.gold == 0)
				{
					defaultBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(true);
					defaultBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = itemData.dia.ToString("#,###");
					defaultBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "cash";
					
					buyItemGold = 0;
					buyItemCash = itemData.dia;
				}
				else
				{
					defaultBuyButton.transform.Find("ItemValueLabel").gameObject.SetActive(true);
					defaultBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = itemData.gold.ToString("#,###");
					defaultBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "coin";

					buyItemGold = itemData.gold;
					buyItemCash = 0;
				}
			}
		}
		
		// Each kind has its own mount point and prefab folder; any other type leaves the preview
		// unchanged.
		if(itemType == ItemType.Bullet)
		{
			ResetViewModel(itemType, "Prefabs/Bullet/" + itemData.prefName, bulletViewModelPoint);
		}
		else if(itemType == ItemType.Sights)
		{
			ResetViewModel(itemType, "Prefabs/Scope/" + itemData.prefName, scopeViewModelPoint);
		}
		else if(itemType == ItemType.Gear)
		{
			ResetViewModel(itemType, "Prefabs/Arm/" + itemData.prefName, gearViewModelPoint);
		}
	}

	/// <summary>
	/// Shows how the equipped value compares with the candidate. A positive difference (the
	/// candidate is lower) uses the down label, a negative one the up label, and 0 hides both. The
	/// magnitude is formatted with "#%", so -0.05 reads "5%".
	/// </summary>
	private void ResetDiffDataValue(GameObject markObject, float diffValue)
	{
		if(null == markObject)
			return;
		
		if(diffValue > 0)
		{
			markObject.transform.Find("DownDiffLabel").gameObject.SetActive(true);
			markObject.transform.Find("UPDiffLabel").gameObject.SetActive(false);

			markObject.transform.Find("DownDiffLabel").GetComponent<UILabel>().text = Mathf.Abs(diffValue).ToString("#%");
		}
		else if(diffValue < 0)
		{
			markObject.transform.Find("DownDiffLabel").gameObject.SetActive(false);
			markObject.transform.Find("UPDiffLabel").gameObject.SetActive(true);
			
			markObject.transform.Find("UPDiffLabel").GetComponent<UILabel>().text = Mathf.Abs(diffValue).ToString("#%");			
		}
		else
		{
			markObject.transform.Find("DownDiffLabel").gameObject.SetActive(false);
			markObject.transform.Find("UPDiffLabel").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces the preview with a new instance of the prefab at path under parentPoint. The mount
	/// needs an Animator with a state named after the item type, such as
	/// "Bullet_ModelPointsAnimation".
	/// </summary>
	private void ResetViewModel(ItemType itemType, string path, Transform parentPoint)
	{
		if(null != nowModelInView)
		{
			Destroy(nowModelInView);
		}	

		nowModelInView = Common.ResourceLoad(path, FileType.prefab, true) as GameObject;		
		nowModelInView = Instantiate(nowModelInView, parentPoint);
		nowModelInView.transform.localRotation = Quaternion.identity;
		nowModelInView.transform.localPosition = Vector3.zero;
		nowModelInView.transform.localScale = Vector3.one;
		
		parentPoint.GetComponent<Animator>().Play(itemType.ToString() + "_ModelPointsAnimation", 0, 0);

		// Gear prefabs must carry a legacy Animation with a "Store" clip.
		if(parentPoint == gearViewModelPoint)
		{
			nowModelInView.GetComponent<Animation>().Play("Store");
		}

		// Bullet prefabs need a "BulletResourcePoint/windArrow" child, which is hidden in the shop
		// preview.
		if(itemType == ItemType.Bullet)
		{
			nowModelInView.transform.Find("BulletResourcePoint").Find("windArrow").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switches between the rifle and default button sets, empties both grids, rebuilds the icons
	/// for the current tab and filter, and selects one icon. It ends by calling OnSelectedItem, so
	/// a grid of the normal kinds has to exist.
	/// </summary>
	public void ResetMenu()
	{		
		switch(currentMainTab)
		{
		case MainMenuTab.Rifle:
			defaultUseButton.gameObject.SetActive(false);
			defaultBuyButton.gameObject.SetActive(false);

			autoRepairButton.gameObject.SetActive(true);
			repairButton.gameObject.SetActive(true);
			
			rifleUseButton.gameObject.SetActive(true);
			rifleBuyButton.gameObject.SetActive(true);
			break;
		default:
			defaultUseButton.gameObject.SetActive(true);
			defaultBuyButton.gameObject.SetActive(true);

			autoRepairButton.gameObject.SetActive(false);
			repairButton.gameObject.SetActive(false);

			rifleUseButton.gameObject.SetActive(false);
			rifleBuyButton.gameObject.SetActive(false);
			break;
		}
		

		//Child 삭제
		int itemIconGridChildcount = itemIconGrid.GetChildList().Count;
		// Each icon is detached from the grid and destroyed, then the child list is cleared and
		// the grid re-laid out.
		for(int i = 0 ; i < itemIconGridChildcount ; i++)
		{
			GameObject item = itemIconGrid.GetChild(i).gameObject;
			itemIconGrid.RemoveChild(item.transform);
			Destroy(item);
		}
		itemIconGrid.GetChildList().Clear();
		itemIconGrid.repositionNow = true;
		
		//보조아이템 Child 삭제
		int helpItemGridChildcount = helpItemGrid.GetChildList().Count;
		for(int i = 0 ; i < helpItemGridChildcount ; i++)
		{
			GameObject item = helpItemGrid.GetChild(i).gameObject;
			helpItemGrid.RemoveChild(item.transform);
			Destroy(item);
		}
		helpItemGrid.GetChildList().Clear();
		helpItemGrid.repositionNow = true;


		// Resetting the counter lets the first icon added in this pass become the default
		// selection.
		subTabShowFirstItemCount = 0;

		if(currentMainTab == MainMenuTab.Rifle)
		{
			Dictionary< int , RifleData > rifleDatase = GameDataBase.GetInstance().rifleDatase;
			
			// Two passes over the same dictionary list regular items before package items, each
			// group in dictionary order.
			foreach (KeyValuePair<int, RifleData> rifle in rifleDatase) {
				if(rifle.Value.isPackageItem == false)
				{
					// For rifles, a durability of anything but -1 counts as owned for the filter.
					InsertSubTabIcon(rifle.Value, (Common.mainUserInfo.currentRiffleIndex == rifle.Key), Common.mainUserInfo.riffleDurability[rifle.Key] != -1);
				}
			}

			foreach (KeyValuePair<int, RifleData> rifle in rifleDatase) {
				if(rifle.Value.isPackageItem == true)
				{
					InsertSubTabIcon(rifle.Value, (Common.mainUserInfo.currentRiffleIndex == rifle.Key), Common.mainUserInfo.riffleDurability[rifle.Key] != -1);
				}
			}
		}
		else if(currentMainTab == MainMenuTab.Bullet)
		{
			Dictionary< int , BulletData > bulletDatase = GameDataBase.GetInstance().bulletDatase;
			
			foreach (KeyValuePair<int, BulletData> bullet in bulletDatase) {
				if(bullet.Value.isPackageItem == false)
				{
					// Bullets count as owned only while their stock is above 0.
					InsertSubTabIcon(bullet.Value, (Common.mainUserInfo.currentBulletIndex == bullet.Key), Common.mainUserInfo.bulletCount[bullet.Key] > 0);
				}
			}

			foreach (KeyValuePair<int, BulletData> bullet in bulletDatase) {
				if(bullet.Value.isPackageItem == true)
				{
					InsertSubTabIcon(bullet.Value, (Common.mainUserInfo.currentBulletIndex == bullet.Key), Common.mainUserInfo.bulletCount[bullet.Key] > 0);
				}
			}
		}
		else if(currentMainTab == MainMenuTab.Sights)
		{
			Dictionary< int , ScopeData > scopeDatase = GameDataBase.GetInstance().scopeDatase;
			
			foreach (KeyValuePair<int, ScopeData> scope in scopeDatase) {
				if(scope.Value.isPackageItem == false)
				{
					InsertSubTabIcon(scope.Value, (Common.mainUserInfo.currentScopeIndex == scope.Key), Common.mainUserInfo.scope[scope.Key]);
				}
			}

			foreach (KeyValuePair<int, ScopeData> scope in scopeDatase) {
				if(scope.Value.isPackageItem == true)
				{
					InsertSubTabIcon(scope.Value, (Common.mainUserInfo.currentScopeIndex == scope.Key), Common.mainUserInfo.scope[scope.Key]);
				}
			}
		}
		else if(currentMainTab == MainMenuTab.Gear)
		{
			Dictionary< int , ArmData > armDatase = GameDataBase.GetInstance().armDatase;
			
			foreach (KeyValuePair<int, ArmData> arm in armDatase) {
				if(arm.Value.isPackageItem == false)
				{
					InsertSubTabIcon(arm.Value, (Common.mainUserInfo.currentArmIndex == arm.Key), Common.mainUserInfo.arm[arm.Key]);
				}
			}

			foreach (KeyValuePair<int, ArmData> arm in armDatase) {
				if(arm.Value.isPackageItem == true)
				{
					InsertSubTabIcon(arm.Value, (Common.mainUserInfo.currentArmIndex == arm.Key), Common.mainUserInfo.arm[arm.Key]);
				}
			}
		}		

		itemIconGrid.repositionNow = true;
		// Scrolls back to the start so the rebuilt list is seen from the top.
		itemIconScrollView.ResetPosition();
		// Selects the icon picked by InsertSubTabIcon, which also refreshes the detail panel and
		// preview.
		OnSelectedItem(subTabShowFirstItemObject);
	}

	/// <summary>
	/// Filters one item by sub tab: Standard needs a non-zero gold price, Premium a non-zero dia
	/// price, and Owned needs isHave; any other sub tab shows every item. For example, gold 0 and
	/// dia 50 is skipped under Standard and shown under Premium.
	/// </summary>
	private void InsertSubTabIcon(ItemData itemData, bool isEquip, bool isHave)
	{
		if(currentSubTab == SubMenuTab.Standard && itemData.gold == 0)
		{
			return;
		}
		else if(currentSubTab == SubMenuTab.Premium && itemData.dia == 0)
		{
			return;
		}
		else if(currentSubTab == SubMenuTab.Owned && !isHave)
		{
			return;
		}
		
		GameObject itemIconContainer = Common.ResourceLoad("Prefabs/UI/ItemIconContainer", FileType.prefab, true) as GameObject;
		// Adds a new icon under the grid and wires its click to OnSelectedItem, passing the icon
		// itself as the argument.
		ItemIconContainer iconContainer = NGUITools.AddChild(itemIconGrid.gameObject, itemIconContainer).GetComponent<ItemIconContainer>();
		iconContainer.SetItemIcon(itemData, isHave, isEquip);

		UIHelper.AddOnClickEventForNGUI(this , iconContainer.gameObject.GetComponent<UIButton>() , "OnSelectedItem" , iconContainer.gameObject , null );
		
		if(subTabShowFirstItemCount == 0)
		{
			subTabShowFirstItemObject = iconContainer.gameObject;
		}
		
		// The equipped icon is moved to the front of the grid and replaces the first icon as the
		// default selection.
		if(isEquip)
		{
			iconContainer.transform.SetAsFirstSibling();
			subTabShowFirstItemObject = iconContainer.gameObject;
		}
		
		subTabShowFirstItemCount++;
	}

	/// <summary>
	/// Equips the selected icon's index, then rebuilds the grid so the equipped marks and icon
	/// order update.
	/// </summary>
	public void SetEquipItem()
	{
		//현재 아이템을 선택한다.
		Common.mainUserInfo.SetEquipItem(currentMainTab, int.Parse(nowSelectedItem.name));

		// A live in-game controller is found by name; only a bullet change updates its
		// remaining-count display.
		if(null != GameObject.Find("InGameControllerContainer") && currentMainTab == MainMenuTab.Bullet)
		{
			Common.InGameManager.RefreshBulletRemainCount();
		}

		ResetMenu();
	}

	/// <summary>
	/// Starts a purchase. It refuses in multiplayer modes, sends package items to the package shop,
	/// finds the price if none is cached, checks the user's funds, and then shows a confirmation
	/// dialog whose OK calls BuyItem.
	/// </summary>
	public void OnBuyItem()
	{
		//멀티 아이템 구매 못하도록!!
		if( GamePlayMode.Multi1 <= GameManager.Instance.gamePlayMode && GameManager.Instance.gamePlayMode <= GamePlayMode.Multi5 )
		{
			// Relies on Multi1 through Multi5 being consecutive enum values; any mode in that
			// range gets an OK-only notice and no purchase.
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_MultiplayingItemCanNotBuyDesc"), PopupType.MB_OK, null, 					    
			                             "OnConfirm", "OnCancel", "");

			return;
		}



		// Looked up from the database by icon name, since the cached prices say nothing about
		// package status.
		bool isPackageItem = false;
		
		if(currentMainTab == MainMenuTab.Rifle)
		{
			isPackageItem = GameDataBase.GetInstance().GetRifleData(int.Parse(nowSelectedItem.name)).isPackageItem;
		}
		else if(currentMainTab == MainMenuTab.Bullet)
		{
			isPackageItem = GameDataBase.GetInstance().GetBulletData(int.Parse(nowSelectedItem.name)).isPackageItem;
		}
		else if(currentMainTab == MainMenuTab.Sights)
		{
			isPackageItem = GameDataBase.GetInstance().GetScopeData(int.Parse(nowSelectedItem.name)).isPackageItem;
		}
		else if(currentMainTab == MainMenuTab.Gear)
		{
			isPackageItem = GameDataBase.GetInstance().GetArmData(int.Parse(nowSelectedItem.name)).isPackageItem;
		}

		if(isPackageItem)
		{
			// Reuses the lobby's package shop when it exists; otherwise a new one is created under
			// the in-game centre popup panel.
			if(MainLobbyController._instance.packageShopContainer != null)
			{
				MainLobbyController._instance.packageShopContainer.PackageShopInitialize(true, true);
			}
			else
			{
				GameObject packageShopContainer =  Instantiate(Common.ResourceLoad("Prefabs/UI/PackageShopContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, Common.InGameManager.uiPopupCenterPanel.transform) as GameObject;
				packageShopContainer.transform.localScale = new Vector3(0.89f, 0.89f, 1);
				packageShopContainer.transform.localPosition = new Vector3(0, 30, 0);
				packageShopContainer.GetComponent<PackageShopContainer>().PackageShopInitialize(true, true);
			}
			
			return;
		}
		
		// No cached price: this happens when the item was not freshly priced at selection. The
		// database price is used, preferring gold over dia, and an unknown tab ends here.
		if(buyItemGold == 0 && buyItemCash == 0)
		{		
			if(currentMainTab == MainMenuTab.Rifle)
			{
				RifleData rifle = GameDataBase.GetInstance().GetRifleData(int.Parse(nowSelectedItem.name));

				if(rifle.gold > 0)
				{
					buyItemGold = rifle.gold;
				}
				else if(rifle.dia > 0)
				{
					buyItemCash = rifle.dia;
				}
			}
			else if(currentMainTab == MainMenuTab.Bullet)
			{
				BulletData bullet = GameDataBase.GetInstance().GetBulletData(int.Parse(nowSelectedItem.name));
				
				if(bullet.gold > 0)
				{
					buyItemGold = bullet.gold;
				}
				else if(bullet.dia > 0)
				{
					buyItemCash = bullet.dia;
				}
			}
			else if(currentMainTab == MainMenuTab.Sights)
			{
				ScopeData scope = GameDataBase.GetInstance().GetScopeData(int.Parse(nowSelectedItem.name));
				
				if(scope.gold > 0)
				{
					buyItemGold = scope.gold;
				}
				else if(scope.dia > 0)
				{
					buyItemCash = scope.dia;
				}
			}
			else if(currentMainTab == MainMenuTab.Gear)
			{
				ArmData arm = GameDataBase.GetInstance().GetArmData(int.Parse(nowSelectedItem.name));
				
				if(arm.gold > 0)
				{
					buyItemGold = arm.gold;
				}
				else if(arm.dia > 0)
				{
					buyItemCash = arm.dia;
				}
			}
			else if(currentMainTab == MainMenuTab.HelpItem)
			{
				HelpItemData helpItem = GameDataBase.GetInstance().GetHelpItemData(int.Parse(nowSelectedItem.name));
				
				if(helpItem.gold > 0)
				{
					buyItemGold = helpItem.gold;
				}
				else if(helpItem.dia > 0)
				{
					buyItemCash = helpItem.dia;
				}
			}
			else
			{
				return;
			}
		}	

		// Shortage of either currency records which one ran out and offers the charge shop; the
		// dialog's OK calls OnCharge on this object.
		if(buyItemGold > 0 && buyItemGold > Common.mainUserInfo.gold)
		{
			chargeTargetName = ShopData.ChargeType._Gold;
			
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughGoldDesc"), PopupType.MB_OKCancle, gameObject, 
			                             "OnCharge", "", "");
			return;
		}		
		else if(buyItemCash > 0 && buyItemCash > Common.mainUserInfo.cash)
		{
			chargeTargetName = ShopData.ChargeType._Dia;
			
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughCashDesc"), PopupType.MB_OKCancle, gameObject, 
			                             "OnCharge", "", "");
			return;
		}

		// The item name for the confirm text comes from the string table, with a key prefix per
		// tab and the item index.
		string itemName = "";
		
		if(currentMainTab == MainMenuTab.Rifle)
		{
			itemName = string.Format(StringDatabase.GetString("RIFLE_" + int.Parse(nowSelectedItem.name)));
		}
		else if(currentMainTab == MainMenuTab.Bullet)
		{
			itemName = string.Format(StringDatabase.GetString("BULLET_" + int.Parse(nowSelectedItem.name)));
		}
		else if(currentMainTab == MainMenuTab.Sights)
		{
			itemName = string.Format(StringDatabase.GetString("SIGHTS_" + int.Parse(nowSelectedItem.name)));
		}
		else if(currentMainTab == MainMenuTab.Gear)
		{
			itemName = string.Format(StringDatabase.GetString("GEAR_" + int.Parse(nowSelectedItem.name)));
		}
		else if(currentMainTab == MainMenuTab.HelpItem)
		{
			// Help items take their index from HelpItemContainer, not from the icon name.
			itemName = string.Format(StringDatabase.GetString("HELP_" + nowSelectedItem.GetComponent<HelpItemContainer>().helpItemData.index));
		}
		
		PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), string.Format(StringDatabase.GetString("UI_BuyItemDesc"), itemName), PopupType.MB_OKCancle, gameObject, 
		                             "BuyItem", "OnCancel", "");
	}

	/// <summary>
	/// Completes a confirmed purchase. The flag is set first so the re-selection below refreshes
	/// the panel without starting another purchase.
	/// </summary>
	public void BuyItem()
	{
		isBuyItem = true;

		if(currentMainTab == MainMenuTab.HelpItem)
		{
			Common.mainUserInfo.BuyItem(currentMainTab, nowSelectedItem.GetComponent<HelpItemContainer>().helpItemData.index);
			MainLobbyController._instance.UpdateUserInfo();
			
			OnSelectedHelpItem(nowSelectedItem);
		}
		else
		{
			Common.mainUserInfo.BuyItem(currentMainTab, int.Parse(nowSelectedItem.name));
			MainLobbyController._instance.UpdateUserInfo();

			OnSelectedItem(nowSelectedItem);
			// The icon is refreshed after the re-selection so it shows the new owned state.
			nowSelectedItem.GetComponent<ItemIconContainer>().ResetItemIcon(currentMainTab, int.Parse(nowSelectedItem.name));
		}

		// With game services ready, the loading overlay is toggled on and a cloud save starts;
		// EndCloudSave toggles it back and reports completion. Otherwise completion is reported at
		// once.
		if(GameServices.IsInitialized())
		{
			SetLoading();
			CloudSaveManager.Instance.CloudSave(gameObject, "EndCloudSave", true);
		}
		else
		{
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_BuyItemCompleteDesc"), PopupType.MB_OK, null, 
			                             "OnConfirm", "OnCancel", "");
		}

		UpdateUserCoin();
	}

	/// <summary>
	/// Refreshes every icon in the grid and the current selection after a package purchase made
	/// elsewhere; icon names must parse as item indexes.
	/// </summary>
	public void UpdateBuyPackageItem()
	{
		//자식들의 아이콘을 재조정할 것.
			
		int itemIconGridChildcount = itemIconGrid.GetChildList().Count;
		for(int i = 0 ; i < itemIconGridChildcount ; i++)
		{
			GameObject item = itemIconGrid.GetChild(i).gameObject;
			item.GetComponent<ItemIconContainer>().ResetItemIcon(currentMainTab, int.Parse(item.name));
		}

		OnSelectedItem(nowSelectedItem);

		UpdateUserCoin();
	}
	

	/// <summary>
	/// Notifies the listener (no error if nothing handles the message) and then destroys this whole
	/// screen; closeEventListener must be assigned.
	/// </summary>
	public void OnClose()
	{
		closeEventListener.SendMessage(closeEventListenerFuntion, SendMessageOptions.DontRequireReceiver);		
		Destroy(gameObject);
	}

	/// <summary>
	/// Uses the currency and price cached by the last rifle selection. Repair is skipped when no
	/// currency applies or the rifle is already at 100 or more.
	/// </summary>
	public void OnRifleRepair()
	{
		if(rifleRepairBuyType == BuyType.Size || Common.mainUserInfo.riffleDurability[int.Parse(nowSelectedItem.name)] >= 100)
			return;

		if(rifleRepairBuyType == BuyType.Gold && rifleRepairPrice > Common.mainUserInfo.gold)
		{
			chargeTargetName = ShopData.ChargeType._Gold;
			
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughGoldDesc"), PopupType.MB_OKCancle, gameObject, 
			                             "OnCharge", "", "");
			return;
		}		
		else if(rifleRepairBuyType == BuyType.Dia && rifleRepairPrice > Common.mainUserInfo.cash)
		{
			chargeTargetName = ShopData.ChargeType._Dia;
			
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughCashDesc"), PopupType.MB_OKCancle, gameObject, 
			                             "OnCharge", "", "");
			return;
		}

		PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_RifleRepairBuyDesc"), PopupType.MB_OKCancle, gameObject, 
		                             "RifleRepair", "OnCancel", "");		
	}

	/// <summary>
	/// Dialog callback: applies the repair with the cached rifle, currency and price, then
	/// re-selects to show the new durability and price.
	/// </summary>
	public void RifleRepair()
	{
		Common.mainUserInfo.rifleRepair(repairRifleData, rifleRepairBuyType, rifleRepairPrice);
		
		OnSelectedItem(nowSelectedItem);
		MainLobbyController._instance.UpdateUserInfo();

		PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_RifleRepairBuyCompleteDesc"), PopupType.MB_OK, null, 
		                             "OnConfirm", "OnCancel", "");

		UpdateUserCoin();
	}

	/// <summary>
	/// Flips and saves the auto-repair setting, then re-selects so the manual repair button's
	/// enabled state follows it.
	/// </summary>
	public void OnAutoRepair()
	{
		if(Common.mainUserInfo.isAutoRepair == true)
		{
			Common.mainUserInfo.isAutoRepair = false;
			autoRepairCheckBoxUp.SetActive(false);
		}
		else
		{
			Common.mainUserInfo.isAutoRepair = true;
			autoRepairCheckBoxUp.SetActive(true);
		}

		Common.mainUserInfo.SaveData();

		OnSelectedItem(nowSelectedItem);
	}

	/// <summary>
	/// Also passed by name to ChargeShopContainer as its refresh callback; it writes the labels
	/// only while closeButton is active in the hierarchy.
	/// </summary>
	public void UpdateUserCoin()
	{
		//close버튼이 없으면 코인표시를 하지 않는다.
		if(closeButton.activeInHierarchy)
		{
			userCashLabel.text = FMUtil.FormatComma(Common.mainUserInfo.cash);
			userGoldLabel.text = FMUtil.FormatComma(Common.mainUserInfo.gold);
		}
	}	

	#region HelpItem
	/// <summary>
	/// Rebuilds the help-item grid in list order, wiring each entry to OnSelectedHelpItem and
	/// selecting the first. An empty list hides the description, the count and the buy button.
	/// </summary>
	public void OnSelectedHelpItemMainTab()
	{
		//Child 삭제
		int helpItemGridChildcount = helpItemGrid.GetChildList().Count;
		for(int i = 0 ; i < helpItemGridChildcount ; i++)
		{
			GameObject item = helpItemGrid.GetChild(i).gameObject;
			helpItemGrid.RemoveChild(item.transform);
			Destroy(item);
		}
		helpItemGrid.GetChildList().Clear();
		helpItemGrid.repositionNow = true;
		
		GameObject firstSelectedHelpItemContainer = null;
		
		for(int i = 0 ; i < GameDataBase.GetInstance().helpItemDatase.Count ; i++)
		{
			GameObject itemIconContainer = Common.ResourceLoad("Prefabs/UI/HelpItemContainer", FileType.prefab, true) as GameObject;
			HelpItemContainer iconContainer = NGUITools.AddChild(helpItemGrid.gameObject, itemIconContainer).GetComponent<HelpItemContainer>();
			iconContainer.SetHelpItemData(GameDataBase.GetInstance().helpItemDatase[i]);
			
			if(i == 0)
			{
				firstSelectedHelpItemContainer = iconContainer.gameObject;
			}
			
			UIHelper.AddOnClickEventForNGUI(this , iconContainer.gameObject.GetComponent<UIButton>() , "OnSelectedHelpItem" , iconContainer.gameObject , null );
		}
		
		helpItemGrid.repositionNow = true;

		if(firstSelectedHelpItemContainer != null)
		{
			OnSelectedHelpItem(firstSelectedHelpItemContainer);
		}
		else
		{
			helpItemDescLabel.gameObject.SetActive(false);
			HelpItemRemainCountLabel.gameObject.SetActive(false);
			helpItemBuyButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Uses the same tap-twice-to-buy rule as OnSelectedItem, but checks neither ownership nor
	/// level before calling OnBuyItem.
	/// </summary>
	public void OnSelectedHelpItem(GameObject selectedItem)
	{		
		if(null != nowSelectedItem)
		{
			nowSelectedItem.transform.Find("SelectedLine").gameObject.SetActive(false);
		}
		
		selectedItem.transform.Find("SelectedLine").gameObject.SetActive(true);
		
		if(nowSelectedItem == selectedItem && !isBuyItem)
		{
			OnBuyItem();
		}
		else
		{
			isBuyItem = false;
		}
		
		nowSelectedItem = selectedItem;
		HelpItemContainer helpItemContainer = selectedItem.GetComponent<HelpItemContainer>();

		helpItemDescLabel.text = StringDatabase.GetString("HELP_DESC_" + helpItemContainer.helpItemData.index);

		HelpItemRemainCountLabel.gameObject.SetActive(true);
		// The data's prefName is parsed as a HelpItemType; only the wind and zoom items have a
		// stock count to show.
		switch(EnumUtil<HelpItemType>.Parse(helpItemContainer.helpItemData.prefName))
		{
			case HelpItemType.DiableWind:
				HelpItemRemainCountLabel.text = FMUtil.FormatComma(Common.mainUserInfo.noWindItemCount);
				break;
			case HelpItemType.Zoom:
				HelpItemRemainCountLabel.text = FMUtil.FormatComma(Common.mainUserInfo.zoomItemCount);
				break;
			default:
				// Hidden here; shown again above when a wind or zoom item is selected.
				HelpItemRemainCountLabel.gameObject.SetActive(false);
				break;
		}
		
		// Above the user's level the buy button is disabled and the required level is shown.
		if(helpItemContainer.helpItemData.limitLevel > Common.mainUserInfo.level)
		{
			helpItemBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(true);
			helpItemBuyButton.transform.Find("LimitedLabel").GetComponent<UILabel>().text = "LV." + helpItemContainer.helpItemData.limitLevel;
			
			helpItemBuyButton.isEnabled = false;
		}
		else
		{
			helpItemBuyButton.transform.Find("LimitedLabel").gameObject.SetActive(false);
			
			// A gold price of 0 means the item is priced in dia; the chosen price is cached for
			// OnBuyItem.
			if(helpItemContainer.helpItemData.gold == 0)
			{
				helpItemBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = FMUtil.FormatComma(helpItemContainer.helpItemData.dia);
				helpItemBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "cash";
				
				buyItemGold = 0;
				buyItemCash = helpItemContainer.helpItemData.dia;
				
				helpItemBuyButton.isEnabled = true;
			}
			else
			{
				helpItemBuyButton.transform.Find("ItemValueLabel").GetComponent<UILabel>().text = FMUtil.FormatComma(helpItemContainer.helpItemData.gold);
				helpItemBuyButton.transform.Find("ItemValueLabel/Icon").GetComponent<UISprite>().spriteName = "coin";
				
				buyItemGold = helpItemContainer.helpItemData.gold;
				buyItemCash = 0;
				
				helpItemBuyButton.isEnabled = true;
			}
		}
	}
	#endregion

	#region Charge
	/// <summary>
	/// The button's name must parse as a ShopData.ChargeType; the charge shop opens under
	/// centerPopupAttachUI and calls UpdateUserCoin on this object.
	/// </summary>
	public void OnChargeButton(UIButton button)
	{
		GameObject chargeShopContainer =  Instantiate(Common.ResourceLoad("Prefabs/UI/ChargeShopContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerPopupAttachUI.transform) as GameObject;
		chargeShopContainer.transform.localScale = new Vector3(0.935f, 0.935f, 1);
		chargeShopContainer.transform.localPosition = Vector3.zero;
		chargeShopContainer.GetComponent<ChargeShopContainer>().SetShopData(EnumUtil<ShopData.ChargeType>.Parse(button.name), gameObject, "UpdateUserCoin", true);
	}

	/// <summary>
	/// Inside the lobby, the lobby's charge button handler is given a new GameObject named after
	/// the remembered currency; elsewhere the charge shop is opened here with that currency.
	/// </summary>
	public void OnCharge()
	{
		if(MainLobbyController._instance != null)
		{
			MainLobbyController._instance.OnChargeButton(new GameObject(chargeTargetName.ToString()));
			return;
		}

		GameObject chargeShopContainer =  Instantiate(Common.ResourceLoad("Prefabs/UI/ChargeShopContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerPopupAttachUI.transform) as GameObject;
		chargeShopContainer.transform.localScale = new Vector3(0.935f, 0.935f, 1);
		chargeShopContainer.transform.localPosition = Vector3.zero;
		chargeShopContainer.GetComponent<ChargeShopContainer>().SetShopData(chargeTargetName, gameObject, "UpdateUserCoin", true);
	}
	#endregion

	/// <summary>
	/// Outside the lobby this flips the in-game loading panel on each call, so calls must come in
	/// pairs, as BuyItem and EndCloudSave do.
	/// </summary>
	public void SetLoading()
	{
		if(MainLobbyController._instance != null)
		{
			MainLobbyController._instance.SetLoading();
		}
		else
		{
			if(Common.InGameManager.loadingTopPanel.activeInHierarchy)
			{
				Common.InGameManager.loadingTopPanel.SetActive(false);
			}
			else
			{
				Common.InGameManager.loadingTopPanel.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Cloud-save callback: toggles the loading overlay back and shows the purchase message with
	/// the save result appended on a new line.
	/// </summary>
	public void EndCloudSave(string endCloudSaveResultDesc)
	{
		SetLoading();
		PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_BuyItemCompleteDesc") + " \n" + endCloudSaveResultDesc, PopupType.MB_OK, null, 
		                             "OnConfirm", "OnCancel", "");
	}
}
