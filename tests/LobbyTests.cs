/*
 * Tests the lobby's daily reward calendar: which day can be claimed, when the seven-day cycle
 * restarts, and what each reward credits. Calendar backdates the last claim relative to
 * DateTime.Now, sets the number of claims already made, and reopens the controller so it
 * re-evaluates both values.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class LobbyTests
{
    const string Daily = "UIRoot/DailyReward";

    static DailyRewardController Calendar(double hoursSinceClaim, int claimed)
    {
        User.dailyRewardItemDate = DateTime.Now.AddHours(-hoursSinceClaim);
        User.dailyRewardItemContCount = claimed;
        DailyRewardController calendar = MainLobbyController._instance.dailyRewardController;
        calendar.Open();
        return calendar;
    }

    [Fact]
    public void LobbyOpensTheCalendarAndAClaimCreditsTheUser()
    {
        Start();
        // After 4.5 seconds the lobby has opened the calendar by itself. Claiming Day1 adds 500
        // gold to the 3,000 start, marks Day1 as checked and leaves Day2 unclaimable.
        Engine.Run(4.5f);
        Assert.False(Shown("UIRoot/CrossMainBanner"));
        Assert.Equal("500", Text(Daily + "/Day1/ValueCountLabel"));
        Assert.Equal("zoomItem", Sprite(Daily + "/Day2/ItemIcon"));
        Tap(Daily + "/Day1/TodayLine/OkButton");
        Assert.Equal("You received Gold x500.", Answer());
        Assert.Equal("3,500", Text("UIRoot/MainLobby/GoldLabel"));
        Assert.True(Shown(Daily + "/Day1/CheckMark"));
        Assert.False(Shown(Daily + "/Day2/TodayLine/OkButton"));
        Tap(Daily + "/CloseButton");
        Assert.False(Shown(Daily));
    }

    [Fact]
    public void ClaimIsDueOnlyAfter24Hours()
    {
        Lobby();
        // 23 hours after a claim, nothing is due. At 25 hours the next day, Day2, becomes
        // claimable; the 24-hour threshold lies between the two.
        Assert.False(Calendar(23, 1).IsNewRecvItem());
        Assert.False(Shown(Daily + "/Day2/TodayLine/OkButton"));
        Assert.True(Shown(Daily + "/Day1/TodayLine"));
        Assert.True(Calendar(25, 1).IsNewRecvItem());
        Assert.True(Shown(Daily + "/Day2/TodayLine/OkButton"));
    }

    [Fact]
    public void CycleRestartsAfterSevenClaimsOnlyWhenDue()
    {
        Lobby();
        // With all seven claimed an hour ago, the count stays 7. Once a claim is due, the count
        // resets to 0 and Day1 is offered again.
        Calendar(1, 7);
        Assert.Equal(7, User.dailyRewardItemContCount);
        Assert.True(Shown(Daily + "/Day7/CheckMark"));
        Calendar(25, 7);
        Assert.Equal(0, User.dailyRewardItemContCount);
        Assert.False(Shown(Daily + "/Day7/CheckMark"));
        Assert.True(Shown(Daily + "/Day1/TodayLine/OkButton"));
    }

    [Fact]
    public void EachRewardTypeCreditsItsOwnField()
    {
        Lobby();
        // Each pass makes the claim for that day due, taps its button and compares every balance
        // with its snapshot. Only the field matching the reward's itemType may grow, and by
        // exactly reward.value.
        for (int day = 0; day < DailyRewardController.totalDailyCount; day++)
        {
            int gold = User.gold, cash = User.cash, zoom = User.zoomItemCount, wind = User.noWindItemCount;
            Calendar(25, day);
            Tap(Daily + "/Day" + (day + 1) + "/TodayLine/OkButton");
            Answer();
            DailyRewardItemData reward = GameDataBase.GetInstance().dailyRewardItemDatabase[day];
            Assert.Equal(gold + (reward.itemType == "coin" ? reward.value : 0), User.gold);
            Assert.Equal(cash + (reward.itemType == "cash" ? reward.value : 0), User.cash);
            Assert.Equal(zoom + (reward.itemType == "zoomItem" ? reward.value : 0), User.zoomItemCount);
            Assert.Equal(wind + (reward.itemType == "windbreakItem" ? reward.value : 0), User.noWindItemCount);
        }
        // A fresh UserInfo loads the saved data, proving the claims were written out and that all
        // seven were counted.
        UserInfo saved = new UserInfo();
        saved.LoadData();
        Assert.Equal(User.zoomItemCount, saved.zoomItemCount);
        Assert.Equal(User.noWindItemCount, saved.noWindItemCount);
        Assert.Equal(7, saved.dailyRewardItemContCount);
    }
}
