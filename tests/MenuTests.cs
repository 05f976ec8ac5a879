/*
 * Covers the main menu from a fresh or played start: the daily login reward and its weekly cycle,
 * the blinking tap prompt, rate, gift, leaderboard sign-in and restore. Gold and reward flags are
 * read back from PlayerPrefs, and service calls are checked by the lines they print.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, the daily login, rate, gift, leaderboards and restore.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartShowsMenuDailyLoginAndSignsIn()
    {
        // A fresh start counts day 1 of play, sets dayLimitEnd two days past today's yyyymmdd
        // value and reports zero stars.
        Start();
        Assert.Equal("0", Txt("CanvasMainMenu/txtGold"));
        Assert.True(BGmusic.Instance.audioBG[0].isPlaying);
        Assert.NotNull(Obj("PanelDailyLogin(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("NumberDayPlay"));
        Assert.Equal(Today + 2, PlayerPrefs.GetInt("dayLimitEnd"));
        Assert.Contains("Play Games: score 0 on leaderboard_total_star", Output);
        // The prompt blinks: it is transparent at 0.45 s and opaque again by 0.85 s.
        Image tap = Obj("tapToStart").GetComponent<Image>();
        Run("wait 0.45");
        Assert.Equal(0f, tap.color.a);
        Run("wait 0.4");
        Assert.Equal(1f, tap.color.a);
    }

    [Fact]
    public void DailyLoginPaysTodayOnceAndCloses()
    {
        Start();
        // Only today's slot pays: day 2 is ignored, and day 1 pays 100 once.
        Run("click btnDay2");
        Assert.Equal(0, Gold);
        Run("click btnDay1", "click btnDay1");
        Assert.Equal(100, Gold);
        Assert.Equal("+100", Txt("txtNumGet"));
        Assert.True(Obj("btnDay1/imgDone").activeSelf);
        Run("click btnClaim", "click btnCloseDaily", "wait 0.4");
        Assert.Equal(1, PlayerPrefs.GetInt("DailyDone"));
        Assert.Null(Obj("PanelDailyLogin(Clone)"));
    }

    /// <summary>
    /// Rows give the day of play, the slot clicked, the gold expected and a key that must read 1.
    /// The slot is the day within its week, so day 9 is slot 2 and day 35 is slot 7; days 7 to 28
    /// in slot 7 pay an item rather than gold.
    /// </summary>
    [Theory]
    [InlineData(9, 2, 170, null)]
    [InlineData(20, 6, 440, null)]
    [InlineData(26, 5, 400, null)]
    [InlineData(7, 7, 0, "BGType5")]
    [InlineData(14, 7, 0, "PenType7")]
    [InlineData(21, 7, 0, "BGType2")]
    [InlineData(28, 7, 0, "InkType5")]
    [InlineData(35, 7, 1000, null)]
    public void DailyLoginPaysByWeek(int day, int slot, int gold, string owned)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("BeforeDayPlay", Today);
            PlayerPrefs.SetInt("NumberDayPlay", day);
        });
        Run("click btnDay" + slot);
        Assert.Equal(gold, Gold);
        if (owned != null) Assert.Equal(1, PlayerPrefs.GetInt(owned));
        Assert.Equal(1, PlayerPrefs.GetInt("received" + slot));
    }

    [Fact]
    public void SevenClaimsRestartTheCycleOnANewDay()
    {
        Start(() =>
        {
            // Yesterday's date with all seven slots received moves the start to day 8 and clears
            // DailyDone and the received flags. Slot 1 then pays 120 instead of day 1's 100.
            PlayerPrefs.SetInt("BeforeDayPlay", Today - 1);
            PlayerPrefs.SetInt("NumberDayPlay", 7);
            PlayerPrefs.SetInt("DailyDone", 1);
            for (int i = 1; i <= 7; i++) PlayerPrefs.SetInt("received" + i, 1);
        });
        Assert.Equal(8, PlayerPrefs.GetInt("NumberDayPlay"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyDone"));
        Assert.Equal(0, PlayerPrefs.GetInt("received7"));
        Run("click btnDay1");
        Assert.Equal(120, Gold);
    }

    [Fact]
    public void RateOpensStorePageAndCloses()
    {
        StartPlayed();
        Run("click btnRate", "click btnRateStore");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Output);
        Run("click btnCloseRate", "wait 0.4");
        Assert.Null(Obj("PanelRate(Clone)"));
    }

    [Fact]
    public void GiftSaysComingSoonOnMenuAndInPlay()
    {
        StartPlayed();
        Run("click CanvasMainMenu/btnGift");
        Assert.NotNull(Obj("CanvasMainMenu/txtComingSoon"));
        Assert.Equal("gift_open", Obj("CanvasMainMenu/btnGift/SpineGift").GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).AnimationName);
        Run("wait 2.1");
        Assert.Null(Obj("CanvasMainMenu/txtComingSoon"));
        PlayLevel(1);
        Run("click UIGamePlay/btnGift");
        Assert.NotNull(Obj("UIGamePlay/txtComingSoon"));
    }

    [Fact]
    public void LeaderboardsShowAndSignOut()
    {
        StartPlayed(() => PlayerPrefs.SetInt("TotalStar", 12));
        Run("click btnLeaderboard");
        Assert.Contains("leaderboard_total_star: 12", Output);
        // After signing out, the next leaderboard click only signs in again. That makes two
        // sign-ins in all, counting the one at start, but a single leaderboard view.
        Run("click btnSignOut", "click btnLeaderboard");
        Assert.Contains("Play Games: signed out", Output);
        Assert.Equal(2, Output.Split("Play Games: signed in").Length - 1);
        Assert.Equal(1, Output.Split("Play Games: leaderboards").Length - 1);
    }

    [Fact]
    public void RestorePurchasesIsNotSupported()
    {
        StartPlayed();
        Run("click CanvasMainMenu/btnShop", "click btnRestore");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Output);
    }
}
