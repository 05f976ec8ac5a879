using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartShowsMenuDailyLoginAndSignsIn()
    {
        Start();
        Assert.Equal("0", Txt("CanvasMainMenu/txtGold"));
        Assert.True(BGmusic.Instance.audioBG[0].isPlaying);
        Assert.NotNull(Obj("PanelDailyLogin(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("NumberDayPlay"));
        int today = DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;
        Assert.Equal(today + 2, PlayerPrefs.GetInt("dayLimitEnd"));
        Assert.Contains("Play Games: score 0 on leaderboard_total_star", Output);
        Image tap = Obj("tapToStart").GetComponent<Image>();
        Run("wait 0.45");
        Assert.Equal(0f, tap.color.a);
        Run("wait 0.4");
        Assert.Equal(1f, tap.color.a);
    }
}
