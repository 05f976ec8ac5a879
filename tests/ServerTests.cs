/*
 * Plays full sessions against a ranking server on the test's port and checks the win panel, name
 * posting, the top-three list and paid renaming. A test that needs the server starts it before
 * StartPlayed, and Dispose stops it. The last test starts no server, to show that the win flow
 * survives a failed connection.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The ranking server stand-in, started on a free loopback port, and its absence.</summary>
public class ServerTests : GameTest
{
    HttpListener server;

    /// <summary>
    /// Kept in a field so Dispose can stop it; tests that never call this leave it null.
    /// </summary>
    void StartServer() { server = RankingServer.Start(port); }

    public override void Dispose()
    {
        server?.Stop();
        base.Dispose();
    }

    [Fact]
    public void WinPostsTheNameAndShowsTheTop3OfTwoPlayers()
    {
        StartServer();
        StartPlayed();
        PlayLevel(1);
        Run("draw 400 300 600 300", "touch Ball1 Heart", "touch Ball2 Heart", "wait 3");
        Assert.NotNull(Obj("panelName"));
        Assert.Equal("YOU", Txt("txtCurrentUser"));
        Run("type inputName Ann Lee", "click btnPostName", "wait 0.5");
        Assert.Null(Obj("panelName"));
        Assert.Equal("Ann Lee", PlayerPrefs.GetString("FullName"));
        Assert.Equal("Ann Lee", Txt("txtTop1Name"));
        Assert.Equal("27.78%", Txt("txtTop1Ink"));

        // The server keeps running across this restart, so Ann Lee's entry remains, while a
        // separate data folder lets a second player win and post.
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(data, "second"));
        StartPlayed();
        PlayLevel(1);
        WinLevel();
        Run("click btnRandomName");
        string name = Obj("inputName").GetComponent<UnityEngine.UI.InputField>().text;
        Assert.Equal(8, name.Length);
        Run("click btnPostName", "wait 0.5");
        Assert.Equal(name, Txt("txtTop1Name"));
        // The new 13.89% entry ranks above Ann Lee's 27.78%, so the list puts the lower figure
        // first.
        Assert.Equal("13.89%", Txt("txtTop1Ink"));
        Assert.Equal("Ann Lee", Txt("txtTop2Name"));
        // Only two names were posted, so the third slot stays an empty string.
        Assert.Equal("", Txt("txtTop3Name"));
    }

    [Fact]
    public async Task ChangeOfNameCosts300Gold()
    {
        StartServer();
        StartPlayed();
        PlayLevel(1);
        WinLevel();
        Run("type inputName Ann", "click btnPostName", "wait 0.5", "click btnNext", "click btnBack", "wait 0.6",
            "click PanelSelectLevel/btnBack", "wait 0.5", "click btnBackHome", "wait 0.6", "click btnSetting");
        Assert.Equal("Ann", Obj("PanelSetting(Clone)/inputName").GetComponent<UnityEngine.UI.InputField>().text);
        Run("click btnChangeName");
        // With no gold seeded, the change panel does not open.
        Assert.Null(Obj("panelChange"));
        // 400 minus the 300 fee leaves the 100 checked below.
        PlayerPrefs.SetInt("Gold", 400);
        Run("click btnChangeName", "type inputChangeName Anna", "click btnOkChangeName", "wait 0.1");
        Assert.Equal(100, Gold);
        Assert.Equal("Anna", PlayerPrefs.GetString("FullName"));
        Assert.Equal("Anna", Obj("PanelSetting(Clone)/inputName").GetComponent<UnityEngine.UI.InputField>().text);
        // Reads the server's user list directly, to show the new name reached the server and was
        // not only saved locally.
        Assert.Contains("\"FullName\":\"Anna\"", await new System.Net.Http.HttpClient().GetStringAsync("http://127.0.0.1:" + port + "/api/Users/GetAll"));
    }

    [Fact]
    public void WinWithoutServerStillShowsItsPanel()
    {
        // No server is started here, so posting on a win fails and the error reaches Output.
        StartPlayed(() =>
        {
            PlayerPrefs.SetString("FullName", "Ann");
            PlayerPrefs.SetInt("Gold", 400);
        });
        PlayLevel(1);
        WinLevel();
        Assert.Contains("Cannot connect to destination host", Output);
        Assert.Equal("Ann", Txt("txtCurrentUser"));
        Assert.Equal("", Txt("txtTop1Name"));
        Assert.NotNull(Obj("Star3"));
        Run("click btnNext", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("LoadLevelNumber"));
    }
}
