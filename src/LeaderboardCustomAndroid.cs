/*
 * Signs the player in to Google Play Games and pushes saved progress values to its leaderboards.
 * Start activates the platform and logs in, and a successful login submits a score for every entry
 * in lbs. Other scripts reach this component through the static Instance.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LeaderboardCustomAndroid : MonoBehaviour
{
    public static LeaderboardCustomAndroid Instance;
    public LeaderboardEntry[] lbs;

    void Start()
    {
        Instance = this;
        PlayGamesClientConfiguration gpc = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(gpc);
        PlayGamesPlatform.Activate();
        LoginLB();
    }

    //Login LeaderBoard
    public void LoginLB()
    {
        // Authentication is asynchronous, so scores are sent from the callback and go out only
        // after the user is signed in.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                //Xử lý login lb thành công
                Debug.Log("Login Sucess");
                for (int i = 0; i < lbs.Length; i++)
                {
                    SummitScores(lbs[i].leaderboardID, lbs[i].keyPrefs);
                }
            }
            else
            {
                //Xử lý Login fail
                Debug.Log("Login failed");
            }
        });
    }

    //Logout
    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    //Show Leader Board
    public void OnShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
        }
        else
        {
            // When signed out, this only starts a login; the leaderboard UI is not opened
            // afterward, so the player has to tap again.
            LoginLB();
        }
    }

    //Submiter Leader Board
    public void SummitScores(string idlb, string keyPrefs)
    {
        // keyPrefs picks the PlayerPrefs value to report: KeySave.TotalStar reads the star total,
        // the literal "TotalLevelUnlocked" reads the unlock count, and any other key leaves the
        // score at 0. Nothing is sent while signed out.
        int score = 0;
        if (keyPrefs == KeySave.TotalStar)
        {
            score = PlayerPrefs.GetInt(KeySave.TotalStar, 0);
        }
        if (keyPrefs == "TotalLevelUnlocked")
        {
            score = PlayerPrefs.GetInt(KeySave.TotalLevelUnlock, 0);
        }
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, idlb, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }
}

[System.Serializable]
public class LeaderboardEntry
{
    public string leaderboardID;
    public string keyPrefs;
}
