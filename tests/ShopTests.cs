/*
 * Checks the shop, store purchases, the limited offer, video rewards and the settings panel by
 * scripting clicks and scrolls through Run, then reading PlayerPrefs and UI text. Gold and
 * ownership flags are seeded in the Start or StartPlayed callback before the scene starts. One
 * test restarts the game midway to cross a day boundary.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The shop, the store, the limited offer, video rewards and the settings.</summary>
public class ShopTests : GameTest
{
    [Fact]
    public void ShopTabsBrowseBuyAndUse()
    {
        StartPlayed(() => PlayerPrefs.SetInt("Gold", 10000));
        Run("click CanvasMainMenu/btnShop");
        // The shop opens on the gold tab, whose first item shows a real-money price.
        Assert.Equal("2.99 $", Txt("txtPrice"));
        Run("click tabSkins");
        Assert.NotNull(Obj("onSkins"));
        Assert.Null(Obj("onGold"));
        Assert.Equal("4000", Txt("txtPrice"));
        Assert.NotNull(Obj("imgGold"));
        Run("click btnBuy");
        // The 10000 seeded minus the 4000 skin leaves 6000, and buying also equips skin 1.
        Assert.Equal(6000, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("BallSkinCurrent"));
        Assert.Equal("Using", Txt("txtPrice"));
        Run("scroll ScrollSkins 0");
        // Skin 0 is owned but not equipped, so the button offers Use instead of a price.
        Assert.Equal("Use", Txt("txtPrice"));
        // Switching between owned skins only changes which one is equipped and charges nothing.
        Run("click btnBuy", "scroll ScrollSkins 0.125", "click btnBuy");
        Assert.Equal(1, PlayerPrefs.GetInt("BallSkinCurrent"));
        Assert.Equal(6000, Gold);
        Run("scroll ScrollSkins 1");
        // The last skin costs 7000, more than the 6000 left, so buying opens the not-enough panel.
        Assert.Equal("7000", Txt("txtPrice"));
        Run("click btnBuy");
        Assert.NotNull(Obj("PanelShopNotEnough"));
        Assert.Equal(6000, Gold);
        Run("click btnYes");
        Assert.NotNull(Obj("onGold"));
        Run("click btnCloseShop", "wait 0.4");
        Assert.Null(Obj("PanelShop"));
    }

    /// <summary>
    /// Each row scrolls to one item, for example 5/6 for InkType5, and buys it with exactly its
    /// price in gold, so a successful buy leaves 0.
    /// </summary>
    [Theory]
    [InlineData("tabPens", "ScrollPens", 1f, 6000, "PenType7", "PenType", 7)]
    [InlineData("tabInks", "ScrollInks", 5 / 6f, 5000, "InkType5", "InkType", 5)]
    [InlineData("tabThemes", "ScrollThemes", 3 / 7f, 6000, "BGType3", "BGType", 3)]
    public void EachCategoryBuysAtItsPrice(string tab, string scroll, float position, int price, string owned, string current, int item)
    {
        StartPlayed(() => PlayerPrefs.SetInt("Gold", price));
        Run("click CanvasMainMenu/btnShop", "click " + tab, "scroll " + scroll + " " + position);
        Assert.Equal("" + price, Txt("txtPrice"));
        Run("click btnBuy");
        Assert.Equal(0, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt(owned));
        Assert.Equal(item, PlayerPrefs.GetInt(current));
    }

    [Fact]
    public void StoreAnswersUnpaidForPacksOfferAndRemoveAds()
    {
        StartPlayed();
        // None of these store clicks is paid, so they log failures and grant nothing.
        Run("click CanvasMainMenu/btnShop", "click btnBuy", "click btnBuy1200", "click btnBuyRemoveAds", "click btnLimitOffer", "click btnBuy10000Limit");
        Assert.Contains("Store: id3000gold not paid", Output);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'id10000goldlimit'", Output);
        Assert.Equal(0, Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("buyLimitDone"));
        // Approving the limit offer alone delivers its whole bundle: 10000 gold, skin 1, the
        // bought flag and ad removal.
        Store.Current.ApproveForTest("id10000goldlimit");
        Assert.Equal(10000, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("BallSkin1"));
        Assert.Equal(1, PlayerPrefs.GetInt("buyLimitDone"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
    }

    [Fact]
    public void OfferCountsDownTheWindow()
    {
        Start();
        Assert.NotNull(Obj("btnLimitOffer"));
        string[] hms = Txt("txtLimitCount").Split(" : ");
        // On a fresh start the first field of the countdown must lie between 48 and 71.
        Assert.InRange(int.Parse(hms[0]), 48, 71);
        Run("click btnLimitOffer");
        Assert.NotNull(Obj("PanelLimitOffer"));
        Assert.Contains("Facebook event: click_limit_offer", Output);
        Run("click btnCloseOffer", "wait 0.4");
        Assert.Null(Obj("PanelLimitOffer"));
    }

    /// <summary>
    /// Each row seeds showLimit as the opposite of the expected value, so the assertion shows
    /// startup rewrote it. A window that ended 18 days ago shows the offer again; one that ended
    /// yesterday hides it.
    /// </summary>
    [Theory]
    [InlineData(-20, -18, 0, true)]
    [InlineData(-3, -1, 1, false)]
    public void OfferWindowOpensAgainAfterFourDaysAndClosesAfterItsEnd(int start, int end, int showLimit, bool shown)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("BeforeDayPlay", Today - 1);
            PlayerPrefs.SetInt("NumberDayPlay", 3);
            PlayerPrefs.SetInt("dayLimitStart", Today + start);
            PlayerPrefs.SetInt("dayLimitEnd", Today + end);
            PlayerPrefs.SetInt("showLimit", 1 - showLimit);
        });
        Assert.Equal(showLimit, PlayerPrefs.GetInt("showLimit"));
        Assert.Equal(shown, Obj("btnLimitOffer") != null);
    }

    [Fact]
    public void BoughtOfferStaysHidden()
    {
        Start(() => PlayerPrefs.SetInt("buyLimitDone", 1));
        Assert.Null(Obj("btnLimitOffer"));
    }

    [Fact]
    public void VideoRewardsPayEachOnceADay()
    {
        StartPlayed();
        // The second click on the 100 reward pays nothing more that day.
        Run("click btnVideo", "click btnVideo100", "click btnVideo100");
        Assert.Equal(100, Gold);
        Assert.Equal("+100", Txt("txtGet"));
        // 100 + 300 + 500 gives 900 gold across three watched videos.
        Run("click btnClaim", "click btnVideo300", "click btnClaim", "click btnVideo500");
        Assert.Equal(900, Gold);
        Assert.Equal(3, PlayerPrefs.GetInt("VideoWatchedNum"));
        // The reopened panel marks the 300 reward as done and does not pay it again.
        Run("click btnCloseReward", "wait 0.4", "click btnVideo", "click btnVideo300");
        Assert.NotNull(Obj("imgDone2"));
        Assert.Equal(900, Gold);

        // Moving the last play day back and saving before the restart makes startup treat this as
        // a new day.
        PlayerPrefs.SetInt("BeforeDayPlay", Today - 1);
        PlayerPrefs.Save();
        Start();
        Run("click btnCloseDaily", "click btnVideo", "click btnVideo100");
        Assert.Equal(1000, Gold);
        Run("click btnClaim", "click btnCloseReward", "wait 0.4", "click btnVideo", "click btnVideo300");
        Assert.Equal(1300, Gold);
        // 500 more brings 1800, and repeating the 100 reward on the same day adds nothing.
        Run("click btnClaim", "click btnVideo500", "click btnClaim", "click btnVideo100");
        Assert.Equal(1800, Gold);
    }

    [Fact]
    public void NotEnoughPanelPays50GoldForAVideo()
    {
        StartPlayed();
        PlayLevel(1);
        // With no gold, the hint opens the not-enough panel; its video pays 50, clears the bonus
        // flag and returns to drawing.
        Run("click btnHint", "click btnWatchVideo", "wait 0.4");
        Assert.Equal(50, Gold);
        Assert.False(UIController.Instance.bonus50Gold);
        Assert.NotNull(Obj("DrawManager"));
        Assert.Null(Obj("PanelNotEnough"));
    }

    [Fact]
    public void SettingsShowCountsPagesAndSwitches()
    {
        StartPlayed(() =>
        {
            // The skin and pen counts read 2 with only one key each, so one of each counts as
            // owned without a key.
            PlayerPrefs.SetInt("TotalStar", 5);
            PlayerPrefs.SetInt("BallSkin2", 1);
            PlayerPrefs.SetInt("VideoWatchedNum", 4);
            PlayerPrefs.SetInt("PenType3", 1);
            PlayerPrefs.SetInt("StarLevel100Chapter1", 1);
        });
        Run("click btnSetting", "click btnInfo");
        Assert.Equal("5/1500", Txt("txtStarNum"));
        Assert.Equal("2/9", Txt("txtSkinNum"));
        Assert.Equal("4", Txt("txtVideoNum"));
        Assert.Equal("2/8", Txt("txtPenNum"));
        Assert.Equal("1/7", Txt("txtInkNum"));
        Assert.Equal("2/5", Txt("txtChapterNum"));
        Run("click btnAbout", "click btnUpdate", "click btnUpdateApp", "click PanelSetting(Clone)/btnRemoveAds");
        Assert.Equal("1.0", Txt("About/txtVersion"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Output);
        Assert.Contains("Store: idremoveads not paid", Output);

        Run("click PanelSetting(Clone)/btnSetting", "click btnSound", "click btnMusic");
        // After one toggle the sound preference reads 1 and both players are muted.
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.True(UISound.Instance.mute);
        Assert.True(BGmusic.Instance.audioBG[0].mute);
        Run("wait 1", "click btnInfo");
        // While muted, a click after the wait plays no UI audio.
        Assert.False(Array.Exists(UISound.Instance.audioUI, a => a.isPlaying));
        Run("click btnSound", "click btnMusic");
        Assert.False(BGmusic.Instance.audioBG[0].mute);
        Assert.False(UISound.Instance.mute);

        Run("click btnCloseSettingPanel", "wait 0.4");
        // Closing settings shows an interstitial ad.
        Assert.Contains("Ads: interstitial", Output);
        Assert.Null(Obj("PanelSetting(Clone)"));
    }
}
