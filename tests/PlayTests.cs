/*
 * Plays chapter 1 levels through typed commands: strokes drawn through screen points, touches
 * between named pieces, drags and moves. Each test then checks ink, stars, gold, panels,
 * screenshots and saved bests. Moving a ball 20 units down loses the level, and WinLevel's
 * 100-pixel stroke plus both balls on the heart wins with three stars.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level, its pieces, the win and the loss.</summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Reads a SpriteRenderer, since balls, faces and the background are world sprites, not UI
    /// images.
    /// </summary>
    static string Sprite(string name) { return Obj(name).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void LevelStartsInTheChosenSkinThemeAndMusicWithFullInk()
    {
        // Saved choices pick sprites by number: BallSkinCurrent 3 gives ball1_skin3, BGType 2
        // gives theme2 and InkType 4 gives ink_box4.
        StartPlayed(() =>
        {
            PlayerPrefs.SetInt("BallSkinCurrent", 3);
            PlayerPrefs.SetInt("BGType", 2);
            PlayerPrefs.SetInt("InkType", 4);
        });
        PlayLevel(1);
        Run("wait 0.5");
        Assert.Equal("ball1_skin3", Sprite("Ball1"));
        Assert.Equal("ball2_skin3", Sprite("Ball2"));
        Assert.Equal("theme2", Sprite("BG"));
        Assert.Equal("ink_box4", Obj("InkBox").GetComponent<Image>().sprite.name);
        Assert.Equal("100%", Txt("txtPercent"));
        Assert.True(BGmusic.Instance.audioBG[1].isPlaying);
        Assert.False(BGmusic.Instance.audioBG[0].isPlaying);
    }

    [Fact]
    public void StrokesSpendInkInPenAndInkUpToTheLimit()
    {
        StartPlayed(() =>
        {
            PlayerPrefs.SetInt("PenType", 5);
            PlayerPrefs.SetInt("InkType", 1);
        });
        PlayLevel(1);
        // A 144-pixel stroke through three points spends 20% of the ink. Pen 5 draws 0.2 wide in
        // full red, and both the stroke and the ball turn dynamic.
        Run("draw 400 300 472 300 544 300");
        Assert.Equal("80%", Txt("txtPercent"));
        Assert.Equal(0.8f, UIController.Instance.sliderInk.fillAmount, 3);
        LineRenderer line = GamePlayController.Instance.Drawing.transform.GetChild(0).GetComponent<LineRenderer>();
        Assert.Equal(3, line.positionCount);
        Assert.Equal(0.2f, line.startWidth);
        Assert.Equal(1f, line.startColor.r);
        Assert.Equal(RigidbodyType2D.Dynamic, line.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, Obj("Ball1").GetComponent<Rigidbody2D>().bodyType);
        // Two full-width strokes drain the ink to 0% with inkDown at 10, leaving only two lines in
        // all after three draws.
        Run("draw 0 100 1280 100", "draw 0 200 1280 200");
        Assert.Equal("0%", Txt("txtPercent"));
        Assert.Equal(10f, GamePlayController.Instance.DrawManager.GetComponent<DrawingManager>().inkDown, 3);
        Assert.Equal(2, GamePlayController.Instance.Drawing.transform.childCount);
    }

    [Fact]
    public void HintCostsGoldOrOpensNotEnough()
    {
        StartPlayed(() => PlayerPrefs.SetInt("Gold", 250));
        PlayLevel(1);
        // Two hint clicks take 200 of 250 gold and show the hint. After a restart the 50 left is
        // too little, so the not-enough panel opens and the draw manager is gone.
        Run("click btnHint", "click btnHint");
        Assert.Equal(50, Gold);
        Assert.NotNull(Obj("Hint"));
        Assert.NotNull(Obj("imgOffHint"));
        Run("click btnRestart", "wait 0.1", "click btnHint");
        Assert.Equal(50, Gold);
        Assert.NotNull(Obj("PanelNotEnough"));
        Assert.Null(Obj("DrawManager"));
    }

    [Fact]
    public void PauseInkFieldAndBackToTheLevelPage()
    {
        StartPlayed();
        PlayLevel(1);
        Run("click btnPause");
        Assert.Equal(0f, Time.timeScale);
        // Typing 20 in the ink field sets limitInk, and a 144-pixel stroke then leaves 90%, where
        // the pen test's stroke left 80%.
        Run("click btnResume", "type InkField 20");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(20f, ProcessInLevel.Instance.limitInk);
        Run("draw 400 300 544 300");
        Assert.Equal("90%", Txt("txtPercent"));
        Run("click btnBack", "wait 0.6");
        Assert.NotNull(Obj("PanelSelectLevel"));
        Assert.Null(Obj("GameObjectC1(Clone)"));
        Assert.Equal(0, GamePlayController.Instance.Drawing.transform.childCount);
        Assert.True(BGmusic.Instance.audioBG[0].isPlaying);
    }

    [Fact]
    public void HeartTakesTheFirstBallThenTheSecondWins()
    {
        StartPlayed();
        PlayLevel(1);
        // The first ball on the heart shows the left half and a happy face. The same ball touching
        // again does not win; only the other ball fills the heart.
        Run("touch Ball1 Heart");
        Assert.NotNull(Obj("SpineHeartLeft"));
        Assert.Equal("ball1_happy", Sprite("Ball1/Face"));
        Assert.Equal("ball2_face", Sprite("Ball2/Face"));
        Assert.False(GamePlayController.Instance.win);
        Run("touch Ball1 Heart", "touch Ball2 Heart");
        Assert.NotNull(Obj("SpineHeartFull"));
        Assert.True(GamePlayController.Instance.win);
    }

    [Fact]
    public void GateSpringOutlineAndBlock()
    {
        StartPlayed();
        PlayLevel(1);
        // A gate carries the ball to x 6.7, then releases it as a dynamic body moving right at 2.
        Run("touch Ball1 Gate1", "wait 3");
        Assert.Equal(6.7f, Obj("Ball1").transform.position.x, 2);
        Assert.Equal(RigidbodyType2D.Dynamic, Obj("Ball1").GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(new Vector2(2, 0), Obj("Ball1").GetComponent<Rigidbody2D>().velocity);
        // A touch within the 1.5 s lock is dropped; one after it makes a whole trip.
        Run("touch Ball1 Gate1", "wait 1", "touch Ball1 Gate1", "wait 3");
        Assert.Equal(6.7f, Obj("Ball1").transform.position.x, 2);
        Assert.DoesNotContain("Exception", Output);

        // Touching the spring drops its frequency to 0.6 with lx animating; after 1 s it is back
        // at 2 with lx's animator off.
        Run("touch Ball2 Spring");
        SpringJoint2D spring = Obj("Spring").GetComponent<SpringJoint2D>();
        Assert.Equal(0.6f, spring.frequency);
        Assert.True(Obj("lx").GetComponent<Animator>().enabled);
        Run("wait 1");
        Assert.Equal(2f, spring.frequency);
        Assert.False(Obj("lx").GetComponent<Animator>().enabled);

        LineRenderer outline = Obj("Block").GetComponent<LineRenderer>();
        Assert.Equal(5, outline.positionCount);
        Assert.Equal(new Vector3(-1, 3.5f, 0), outline.GetPosition(0));
        Assert.Equal(outline.GetPosition(0), outline.GetPosition(4));
        Run("drag Block 712 576");
        Assert.Equal(1f, Obj("Block").transform.position.x, 1);
        Assert.Equal(0, GamePlayController.Instance.Drawing.transform.childCount);
    }

    [Fact]
    public void WinGivesStarsGoldOnceBestInkAndUnlocks()
    {
        StartPlayed();
        PlayLevel(1);
        Commands.Paced = true;
        WinLevel();
        Commands.Paced = false;
        // Three stars pay 75 gold once and save a best of about 13.89 under YourBestC1L1. The win
        // also counts one unlocked level, reports it and writes the level's screenshot into the
        // test's data folder.
        Assert.Equal(3, PlayerPrefs.GetInt("StarLevel1Chapter1"));
        Assert.Equal(75, Gold);
        Assert.Equal("+75", Txt("txtBonusGold"));
        Assert.NotNull(Obj("Star3"));
        Assert.Equal("Level 1", Txt("PanelWin(Clone)/txtLevel"));
        Assert.Equal(13.89f, PlayerPrefs.GetFloat("YourBestC1L1"), 2);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalLevelUnlock"));
        Assert.Contains("Play Games: score 1 on leaderboard_total_level_unlocked", Output);
        Assert.True(File.Exists(Path.Combine(data, "ScreenShotC1Lv1.png")));
        // On the level page, the first tile shows the 640-wide screenshot and the second tile
        // opens with five children.
        PanelSelectLevel page = GamePlayController.Instance.PanelSelectLevel.GetComponent<PanelSelectLevel>();
        Assert.Equal(640, page.container.GetChild(0).GetComponent<Image>().sprite.texture.width);
        Assert.Equal(5, page.container.GetChild(1).childCount);

        Sprite firstShot = GamePlayController.Instance.sprite;
        // A 200-pixel replay win leaves the first screenshot's texture null and pays no more gold.
        // It shows +75 in txtBn rather than txtBonusGold and keeps the earlier best.
        Run("click btnRetry", "wait 0.1", "draw 400 300 600 300", "touch Ball1 Heart", "touch Ball2 Heart", "wait 3");
        Assert.True(firstShot.texture == null);
        Assert.Equal(75, Gold);
        Assert.Null(Obj("txtBonusGold"));
        Assert.Equal("+75", Txt("txtBn"));
        Assert.Equal(13.89f, PlayerPrefs.GetFloat("YourBestC1L1"), 2);
        // Back at the chapter page, chapter 1's current-level image is 640 wide too, and level 2
        // then opens from the level page.
        Run("click btnNext", "wait 0.1", "click btnBack", "wait 0.6", "click PanelSelectLevel/btnBack", "wait 0.5");
        Assert.Equal(640, Obj("Chapter1/imgCurrentLevel").GetComponent<Image>().sprite.texture.width);
        Run("click Chapter1", "wait 1", "click Level2", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("LoadLevelNumber"));
        Assert.Null(Obj("PanelWin(Clone)"));
        Assert.NotNull(Obj("GameObjectC1(Clone)"));
    }

    /// <summary>
    /// Longer strokes leave less ink: 288 pixels earn 2 stars and 50 gold, and 504 pixels earn 1
    /// star and 30. A later 3-star replay adds 75 more.
    /// </summary>
    [Theory]
    [InlineData(288, 2, 50)]
    [InlineData(504, 1, 30)]
    public void StarsFollowTheInkLeft(int pixels, int stars, int gold)
    {
        StartPlayed();
        PlayLevel(1);
        Run("draw 400 300 " + (400 + pixels) + " 300", "touch Ball1 Heart", "touch Ball2 Heart", "wait 3");
        Assert.Equal(stars, PlayerPrefs.GetInt("StarLevel1Chapter1"));
        Assert.Equal(gold, Gold);
        Assert.Equal(stars >= 2, Obj("Star2") != null);
        Assert.Null(Obj("Star3"));
        Run("click btnRetry", "wait 0.1");
        WinLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("StarLevel1Chapter1"));
        Assert.Equal(gold + 75, Gold);
    }

    [Fact]
    public void DoubleGoldByVideoOnce()
    {
        StartPlayed();
        PlayLevel(1);
        WinLevel();
        // The video doubles the 75 to 150 and counts one view; a second press pays nothing and
        // shows imgFill.
        Run("click btnX2");
        Assert.Equal(150, Gold);
        Assert.Equal("+150", Txt("txtBonusGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("VideoWatchedNum"));
        Run("click btnX2");
        Assert.Equal(150, Gold);
        Assert.NotNull(Obj("imgFill"));
    }

    [Fact]
    public void LostBallShowsTheLossPanelWithRetryBackAndShop()
    {
        StartPlayed();
        PlayLevel(1);
        // The loss panel shows the level and a 512-wide screenshot. The ball turns sad, H's Fall
        // flag is set and the play UI is hidden.
        Run("move Ball1 0 -20", "wait 3");
        Assert.Equal("Level 1", Txt("PanelLost(Clone)/txtLevel"));
        Assert.Equal(512, Obj("PanelLost(Clone)/ScreenShot").GetComponent<Image>().sprite.texture.width);
        Assert.Equal("ball1_sad", Sprite("Ball1/Face"));
        Assert.True(Obj("H").GetComponent<Animator>().GetBool("Fall"));
        Assert.Null(Obj("UIGamePlay"));
        Run("click PanelLost(Clone)/btnShop");
        Assert.NotNull(Obj("PanelShop"));
        // Retry after 1.5 s clears lost and closes the panel. A second loss leaves the first
        // screenshot's texture null, and back then goes to the level page.
        Run("click btnCloseShop", "wait 0.4", "click PanelLost(Clone)/btnRetry", "wait 1.5");
        Assert.False(GamePlayController.Instance.lost);
        Assert.Null(Obj("PanelLost(Clone)"));
        Assert.NotNull(Obj("UIGamePlay"));
        Sprite firstShot = GamePlayController.Instance.sprite;
        Run("move Ball2 0 -20", "wait 1.2");
        Assert.True(firstShot.texture == null);
        Run("click PanelLost(Clone)/btnBack");
        Assert.NotNull(Obj("PanelSelectLevel"));
    }

    [Fact]
    public void InterstitialAfterLevel7OncePer90SecondsUnlessRemoved()
    {
        // Level 7 is opened by a star, and a loss and retry there shows no interstitial. Two
        // retries from level 8 show one, the next shows only after 90 s, and RemoveAds stops them.
        StartPlayed(() => PlayerPrefs.SetInt("StarLevel7Chapter1", 1));
        PlayLevel(7);
        Run("move Ball1 0 -20", "wait 1.2", "click PanelLost(Clone)/btnRetry");
        Assert.DoesNotContain("Ads: interstitial", Output);
        PlayerPrefs.SetInt("LoadLevelNumber", 8);
        Run("wait 0.1", "move Ball1 0 -20", "wait 1.2", "click PanelLost(Clone)/btnRetry");
        Run("wait 0.1", "move Ball1 0 -20", "wait 1.2", "click PanelLost(Clone)/btnRetry");
        Assert.Equal(1, Output.Split("Ads: interstitial").Length - 1);
        Run("wait 90", "move Ball1 0 -20", "wait 1.2", "click PanelLost(Clone)/btnRetry");
        Assert.Equal(2, Output.Split("Ads: interstitial").Length - 1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Run("wait 90", "move Ball1 0 -20", "wait 1.2", "click PanelLost(Clone)/btnRetry");
        Assert.Equal(2, Output.Split("Ads: interstitial").Length - 1);
    }
}
