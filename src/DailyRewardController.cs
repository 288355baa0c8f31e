/*
 * Shows a seven-slot daily reward track and grants the current slot's reward. A reward is due once
 * at least one whole day has passed since dailyRewardItemDate. Open resets the streak after a full
 * cycle, marks earlier slots as claimed, and stores the claimable slot's item type and value.
 * OnRecvItem credits that reward and then calls Open again to redraw the track.
 */
using System;
using UnityEngine;

public class DailyRewardController : MonoBehaviour
{
    /// <summary>
    /// Slot count; the reward table and dailyButtonContainers each need at least this many entries.
    /// </summary>
    public static int totalDailyCount = 7;

    public GameObject[] dailyButtonContainers;
    /// <summary>
    /// Item type and value of the claimable slot, set by Open only when a reward is due.
    /// </summary>
    private string nowRecvItem;

    private int nowRecvItemValue;

    public bool IsNewRecvItem()
    {
        // TimeSpan.Days counts whole elapsed days, so 23 hours after the last claim gives 0 and no
        // reward.
        var passDays = (DateTime.Now - Common.mainUserInfo.dailyRewardItemDate).Days;
        if (passDays > 0f)
            return true;

        return false;
    }

    public void Open()
    {
        var passDays = (DateTime.Now - Common.mainUserInfo.dailyRewardItemDate).Days;
        // Once all seven slots are claimed (count 7) and a day has passed, the count returns to 0
        // so slot 0 becomes claimable.
        if (passDays > 0 && Common.mainUserInfo.dailyRewardItemContCount == DailyRewardController.totalDailyCount)
            Common.mainUserInfo.dailyRewardItemContCount = 0;

        for (var i = 0; i < DailyRewardController.totalDailyCount; i++)
        {
            var rewardData = GameDataBase.GetInstance().dailyRewardItemDatabase[i];
            dailyButtonContainers[i].transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = rewardData.itemType;
            dailyButtonContainers[i].transform.Find("ValueCountLabel").GetComponent<UILabel>().text =
                rewardData.value.ToString("#,###");

            dailyButtonContainers[i].transform.Find("TodayLine").gameObject.SetActive(false);
            dailyButtonContainers[i].GetComponent<UIPanel>().alpha = 1f;

            dailyButtonContainers[i].transform.Find("CheckMark").gameObject.SetActive(false);

            // The slot at the streak count is the next one, and its OK button shows only when a
            // reward is due.
            if (i == Common.mainUserInfo.dailyRewardItemContCount)
            {
                if (passDays <= 0)
                {
                    dailyButtonContainers[i].transform.Find("TodayLine/OkButton").gameObject.SetActive(false);
                }
                else
                {
                    nowRecvItem = rewardData.itemType;
                    nowRecvItemValue = rewardData.value;
                    dailyButtonContainers[i].transform.Find("TodayLine").gameObject.SetActive(true);
                    dailyButtonContainers[i].transform.Find("TodayLine/OkButton").gameObject.SetActive(true);
                }
            }
            else if (i < Common.mainUserInfo.dailyRewardItemContCount)
            {
                dailyButtonContainers[i].transform.Find("CheckMark").gameObject.SetActive(true);
                dailyButtonContainers[i].transform.Find("TodayLine/OkButton").gameObject.SetActive(false);
                // When claimed today, the latest claimed slot stays opaque with its TodayLine
                // while the other claimed slots fade to 0.3. For example, with count 3 and
                // passDays 0, slots 0 and 1 fade, slot 2 is highlighted, and slot 3 shows no OK
                // button.
                if (i == Common.mainUserInfo.dailyRewardItemContCount - 1 && passDays <= 0)
                {
                    dailyButtonContainers[i].GetComponent<UIPanel>().alpha = 1f;
                    dailyButtonContainers[i].transform.Find("TodayLine").gameObject.SetActive(true);
                }
                else
                {
                    dailyButtonContainers[i].GetComponent<UIPanel>().alpha = 0.3f;
                    dailyButtonContainers[i].transform.Find("TodayLine").gameObject.SetActive(false);
                }
            }
        }

        gameObject.SetActive(true);
    }

    public void OnRecvItem()
    {
        SoundManager.Instance.PlaySFX("sys_button");
        // Stamping the date and incrementing the count before crediting makes the following Open
        // show this slot as claimed and hide the OK button until another whole day passes.
        Common.mainUserInfo.dailyRewardItemDate = DateTime.Now;
        Common.mainUserInfo.dailyRewardItemContCount++;

        //아이템 추가
        string itemName = "";
        // An item type outside these four cases credits nothing and leaves itemName empty, but the
        // popup is still shown.
        switch (nowRecvItem)
        {
            case "coin":
                Common.mainUserInfo.SetUserGold(nowRecvItemValue, "DailyReward_Coin");
                itemName = StringDatabase.GetString("UI_Gold");
                FacebookManager.Instance.LogAppEvent("Daily_Reward", "Reward Coin " + nowRecvItemValue, "", true);
                break;
            case "cash":
                Common.mainUserInfo.SetUserCash(nowRecvItemValue, "DailyReward_Coin");
                itemName = StringDatabase.GetString("UI_Cash");
                FacebookManager.Instance.LogAppEvent("Daily_Reward", "Reward Dia " + nowRecvItemValue, "", true);
                break;
            case "zoomItem":
                Common.mainUserInfo.zoomItemCount = Common.mainUserInfo.zoomItemCount + nowRecvItemValue;
                itemName = StringDatabase.GetString("UI_ZoomItemBuy");
                Common.mainUserInfo.SaveData();
                FacebookManager.Instance.LogAppEvent("Daily_Reward", "Reward ZoomItem " + nowRecvItemValue, "", true);
                break;
            case "windbreakItem":
                Common.mainUserInfo.noWindItemCount = Common.mainUserInfo.noWindItemCount + nowRecvItemValue;
                itemName = StringDatabase.GetString("UI_WindCancelItemBuy");
                Common.mainUserInfo.SaveData();
                FacebookManager.Instance.LogAppEvent("Daily_Reward", "Reward NoWindItem " + nowRecvItemValue, "", true);

                break;
        }

        MainLobbyController._instance.UpdateUserInfo();
        PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"),
            string.Format(StringDatabase.GetString("UI_DailyRewardDesc"), itemName, nowRecvItemValue),
            PopupType.MB_OK, null, "OnConfirm");

        // Redraws the track with the updated count and date.
        Open();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        SoundManager.Instance.PlaySFX("sys_back_button", 0.0f, false);
    }
}
