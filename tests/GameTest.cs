using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh scene through the start's Scene, in a data folder of its own, and
/// drives it with the program's typed commands. GAME_SERVER points at a free port where nothing
/// answers, unless the test starts the ranking server there.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly int port = FreePort();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
        Commands.Paced = false;
        Console.SetOut(output);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        // A win or a loss writes its screenshot on a worker thread a moment later.
        System.Threading.Thread.Sleep(150);
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    /// <summary>Builds and loads the scene; before runs between the two, as saved progress would be there.</summary>
    protected void Start(Action before = null)
    {
        Scene.Build();
        before?.Invoke();
        Scene.Load();
    }

    /// <summary>A player who has seen the first tap and the story: the play button opens level 1.</summary>
    protected void StartPlayed(Action before = null)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.SetInt("ChapterNumber", 1);
            PlayerPrefs.SetInt("LoadLevelNumber", 1);
            PlayerPrefs.SetInt("DailyDone", 1);
            before?.Invoke();
        });
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>From the menu of a played start into level n of chapter 1.</summary>
    protected void PlayLevel(int n)
    {
        PlayerPrefs.SetInt("LoadLevelNumber", n);
        Run("click btnPlay", "wait 0.2");
    }

    protected void WinLevel()
    {
        Run("draw 400 300 500 300", "touch Ball1 Heart", "touch Ball2 Heart", "wait 3");
    }

    /// <summary>Today as the game packs it, yyyymmdd.</summary>
    protected static int Today { get { return DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day; } }

    protected string Output { get { return output.ToString(); } }
    protected static GameObject Obj(string name) { return Commands.Find(name); }
    protected static string Txt(string name) { return Obj(name).GetComponent<Text>().text; }
    protected static int Gold { get { return PlayerPrefs.GetInt("Gold"); } }
}
