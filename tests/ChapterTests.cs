/*
 * Drives the chapter page, the story and the level page with typed commands, then checks named
 * scene objects, saved PlayerPrefs keys and the captured console. Each test seeds progress in the
 * Start or StartPlayed callback before the scene loads, then waits out fades and animations in
 * game seconds. Stars are saved per level under keys of the form StarLevel{n}Chapter{c}.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The chapter page, the story and the level page.</summary>
public class ChapterTests : GameTest
{
    static string Sprite(string name) { return Obj(name).GetComponent<Image>().sprite.name; }

    /// <summary>
    /// Closes the daily login, presses play and waits out the 0.6 s fade, after which the menu
    /// canvas is gone and the chapter page is up.
    /// </summary>
    void ToChapterPage()
    {
        Run("click btnCloseDaily", "click btnPlay", "wait 0.6");
    }

    [Fact]
    public void FirstTapFadesToTheChapters()
    {
        // Three stars on level 1, saved before load, should show as 003 of chapter 1's 300 and be
        // saved and reported as the total.
        Start(() => PlayerPrefs.SetInt("StarLevel1Chapter1", 3));
        Run("click btnCloseDaily", "click btnPlay", "wait 0.2");
        Assert.NotNull(Obj("CanvasMainMenu"));
        Assert.NotNull(Obj("imgFade"));
        Run("wait 0.4");
        Assert.Null(Obj("CanvasMainMenu"));
        Assert.Equal("003/300", Txt("Chapter1/txtStar"));
        Assert.Equal("000/300", Txt("Chapter2/txtStar"));
        Assert.NotNull(Obj("Chapter2/imgLocked"));
        Assert.Equal("lock", Sprite("Chapter5/Lock1/lock"));
        Assert.Equal(3, PlayerPrefs.GetInt("TotalStar"));
        Assert.Contains("Play Games: score 3 on leaderboard_total_star", Output);
    }

    [Fact]
    public void ChapterUnlocksAfterLevel100OfThePreviousOne()
    {
        // One star on level 100 of chapter 1 opens chapter 2, while chapter 3 stays locked.
        Start(() => PlayerPrefs.SetInt("StarLevel100Chapter1", 1));
        ToChapterPage();
        Assert.Null(Obj("Chapter2/imgLocked"));
        Assert.Equal("unlock", Sprite("Chapter2/Lock3/lock"));
        Assert.NotNull(Obj("Chapter3/imgLocked"));
    }

    [Fact]
    public void ChapterTwoIsComingSoonAndTheShopRewardAndHomeOpen()
    {
        Start();
        ToChapterPage();
        // Clicking the locked chapter 2 shows a coming-soon text that is gone again by 2.1 s.
        Run("click Chapter2");
        Assert.NotNull(Obj("PanelChapter(Clone)/txtComingSoon"));
        Run("wait 2.1");
        Assert.Null(Obj("PanelChapter(Clone)/txtComingSoon"));
        // The shop opened from the chapter page sits under that page's Canvas, and it must be back
        // under the menu canvas once the player returns home.
        Run("click PanelChapter(Clone)/btnShop");
        Assert.Equal("Canvas", Obj("PanelShop").transform.parent.name);
        Run("click btnCloseShop", "wait 0.4", "click PanelChapter(Clone)/btnReward");
        Assert.NotNull(Obj("PanelReward(Clone)"));
        Run("click btnCloseReward", "wait 0.4", "click btnBackHome", "wait 0.6");
        Assert.NotNull(Obj("CanvasMainMenu"));
        Assert.Null(Obj("PanelChapter(Clone)"));
        Assert.Equal("CanvasMainMenu", GamePlayController.Instance.CanvasMainMenu.GetComponent<MainMenuController>().panelShop.transform.parent.name);
    }

    [Fact]
    public void FirstVisitOfChapterOnePlaysTheStoryThenTheLevelPage()
    {
        // A plain Start leaves FirstPlay unset, so chapter 1 plays the story first; the level page
        // appears only after about 12 s, and firstPlayTab then reads false.
        Start();
        ToChapterPage();
        Run("click Chapter1", "wait 1");
        Assert.NotNull(Obj("SpineStory"));
        Assert.Null(Obj("PanelSelectLevel"));
        Run("wait 11");
        Assert.Null(Obj("PanelStory"));
        Assert.NotNull(Obj("PanelSelectLevel"));
        Assert.False(GamePlayController.Instance.firstPlayTab);
        Assert.Equal("chapter1", UIController.Instance.animChapter.GetComponent<AnimChapter>().imgChapter.sprite.name);
    }

    [Fact]
    public void WinningLevel100PlaysTheEndingThenComingSoon()
    {
        // A star on level 99 opens level 100; winning it plays the ending story, and the next
        // button stays disabled until the story ends.
        StartPlayed(() => PlayerPrefs.SetInt("StarLevel99Chapter1", 1));
        PlayLevel(100);
        WinLevel();
        Assert.False(Obj("btnNext").GetComponent<Button>().enabled);
        Run("wait 1");
        Assert.NotNull(Obj("SpineStory"));
        Run("wait 11");
        Assert.Null(Obj("PanelStory"));
        Assert.True(Obj("btnNext").GetComponent<Button>().enabled);
        Run("click btnNext");
        Assert.NotNull(Obj("PanelWin(Clone)/txtComingSoon"));
        Assert.Contains("Facebook event: unlock_chapter chapter=1", Output);
    }

    [Fact]
    public void LevelPageShowsStarsLocksAndTheCurrentPage()
    {
        StartPlayed(() =>
        {
            PlayerPrefs.SetInt("StarLevel1Chapter1", 3);
            PlayerPrefs.SetInt("StarLevel2Chapter1", 1);
            for (int i = 3; i <= 7; i++) PlayerPrefs.SetInt("StarLevel" + i + "Chapter1", 2);
        });
        PlayLevel(8);
        Run("click btnBack", "wait 0.6");
        Assert.Equal("star", Sprite("Level1/Star (2)"));
        Assert.Equal("star_empty", Sprite("Level2/Star (1)"));
        Assert.Equal(5, Obj("Level8").transform.childCount);
        Assert.NotNull(Obj("Level9/ImageLock(Clone)"));
        Assert.Equal("border_current", Sprite("Level8/Border"));
        Assert.Equal(1 / 16f, Obj("ScrollView").GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void LevelPageScrollsOpensTilesAndGoesBack()
    {
        // Only level 1 is starred, so level 2 is open and level 3 is locked.
        StartPlayed(() => PlayerPrefs.SetInt("StarLevel1Chapter1", 1));
        PlayLevel(1);
        Run("click btnBack", "wait 0.6");
        // At position 0 there is no left arrow. Holding right for 0.5 s scrolls to between 0.08
        // and 0.1 and shows the arrow, and holding left for 1 s scrolls back to 0 or below.
        Assert.Null(Obj("btnLeft"));
        Run("hold btnRight 0.5");
        ScrollRect scroll = Obj("ScrollView").GetComponent<ScrollRect>();
        Assert.InRange(scroll.horizontalNormalizedPosition, 0.08f, 0.1f);
        Assert.NotNull(Obj("btnLeft"));
        Run("hold btnLeft 1");
        Assert.True(scroll.horizontalNormalizedPosition <= 0);
        Run("click Level3");
        Assert.NotNull(Obj("PanelSelectLevel"));
        Run("click Level2", "wait 0.1");
        Assert.Null(Obj("PanelSelectLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("LoadLevelNumber"));
        Assert.NotNull(Obj("GameObjectC1(Clone)"));
        Run("click btnBack", "wait 0.6", "click PanelSelectLevel/btnBack", "wait 0.5");
        Assert.NotNull(Obj("PanelChapter(Clone)"));
        Assert.Null(Obj("PanelSelectLevel"));
    }
}
