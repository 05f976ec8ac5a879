/*
 * Runs the level-complete screen. Start grades the run into one to three stars from UIController's
 * ink value, pays gold the first time a tier is reached, keeps the best (lowest) ink score and
 * recounts unlocked levels. It then either asks for a player name or refreshes the server's
 * top-three list. Timed coroutines place the screenshot, show the level and ink text, and reveal
 * the stars. The buttons retry or start the next level, possibly after an interstitial ad, and
 * gold doubling and name posting go through PlayerPrefs keys and GET requests.
 */
using ConvertFileJson;
using ConvertJsonTopPoint;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PanelWin : MonoBehaviour
{
    public Image ScreenShot;
    public GameObject EF, Star1, Star2, Star3;
    /// <summary>
    /// Copy of UIController.Instance.p, re-read in Start, ShowStarCoroutine and SetX2Gold. Values
    /// of 66 or more give three stars, values above 33 give two, and anything else gives one.
    /// </summary>
    double ink = 0;
    public Text txtBonusGold, txtBn;
    /// <summary>
    /// X2 is true while a doubling video has been asked for. X2done becomes true once SetX2Gold has
    /// paid, which blocks a second doubling and also the interstitial in ShowAdsAfterState.
    /// </summary>
    public bool X2 = false, X2done = false;
    public GameObject imgFill;
    public static PanelWin Instance;
    public GameObject txtComingSoon;
    public GameObject SpineVideo;

    public Text txtTop1Name, txtTop2Name, txtTop3Name;
    public Text txtTop1Ink, txtTop2Ink, txtTop3Ink;
    public Text txtCurrentUser, txtUserTop, txtUserInk;
    public Text txtInkUse;
    public GameObject panelName;
    public InputField inputName;
    public GameObject btnShare, btnRetry, btnNext;
    private Point _point;
    public Text txtLevel;
    /// <summary>
    /// Set in Start when this run reached a star tier higher than the one stored, so Start paid the
    /// tier reward; SetX2Gold uses it to choose what to pay.
    /// </summary>
    public bool firstS;

    void Start()
    {
        Instance = this;
        X2 = false; X2done = false;

        int chapter = PlayerPrefs.GetInt("ChapterNumber", 1);
        int level = PlayerPrefs.GetInt("LoadLevelNumber", 1);
        // Level 100 has no next level, so the buttons are locked here and re-enabled only by
        // PanelStory after the ending story.
        if (level == 100) DisableBtn();

        if (UIController.Instance != null)
        {
            ink = UIController.Instance.p;
            if (ink >= 66)
            {
                // The stored stars are read before SetStarLevel writes the new tier, so the
                // comparison reflects earlier runs. For example, a stored 2 with a three-star run
                // pays; a stored 3 does not.
                int levelStar = PlayerPrefs.GetInt("StarLevel" + level + "Chapter" + chapter);
                if (levelStar < 3)
                {
                    firstS = true;
                    int currentGold = PlayerPrefs.GetInt("Gold", 0);
                    if (GamePlayController.Instance.goldBonus > 0)
                    {
                        // Pays the tier amount plus goldBonus when that bonus is positive. For
                        // example, a three-star run with goldBonus 10 adds 85 gold and shows
                        // "+85".
                        txtBonusGold.text = "+" + (75 + GamePlayController.Instance.goldBonus);
                        currentGold += 75 + GamePlayController.Instance.goldBonus;
                    }
                    else
                    {
                        txtBonusGold.text = "+" + 75;
                        currentGold += 75;
                    }
                    PlayerPrefs.SetInt("Gold", currentGold);
                    PlayerPrefs.Save();
                }
                else
                {
                    // A repeated tier pays nothing now. The tier amount is only shown in txtBn,
                    // and SetX2Gold can still pay it.
                    txtBonusGold.gameObject.SetActive(false);
                    txtBn.text = "+" + 75;
                }
                SetStarLevel(level, chapter, 3);
                FBManagerEvent.Instance.PostPassLevel(level, chapter, 3);
            }
            else if (ink <= 66 && ink > 33)
            {
                int levelStar = PlayerPrefs.GetInt("StarLevel" + level + "Chapter" + chapter);
                if (levelStar < 2)
                {
                    firstS = true;
                    int currentGold = PlayerPrefs.GetInt("Gold", 0);
                    if (GamePlayController.Instance.goldBonus > 0)
                    {
                        txtBonusGold.text = "+" + (50 + GamePlayController.Instance.goldBonus);
                        currentGold += 50 + GamePlayController.Instance.goldBonus;
                    }
                    else
                    {
                        txtBonusGold.text = "+" + 50;
                        currentGold += 50;
                    }
                    PlayerPrefs.SetInt("Gold", currentGold);
                    PlayerPrefs.Save();
                }
                else
                {
                    txtBonusGold.gameObject.SetActive(false);
                    txtBn.text = "+" + 50;
                }
                SetStarLevel(level, chapter, 2);
                FBManagerEvent.Instance.PostPassLevel(level, chapter, 2);
            }
            else
            {
                int levelStar = PlayerPrefs.GetInt("StarLevel" + level + "Chapter" + chapter);
                if (levelStar < 1)
                {
                    firstS = true;
                    int currentGold = PlayerPrefs.GetInt("Gold", 0);
                    if (GamePlayController.Instance.goldBonus > 0)
                    {
                        txtBonusGold.text = "+" + (30 + GamePlayController.Instance.goldBonus);
                        currentGold += 30 + GamePlayController.Instance.goldBonus;
                    }
                    else
                    {
                        txtBonusGold.text = "+" + 30;
                        currentGold += 30;
                    }
                    PlayerPrefs.SetInt("Gold", currentGold);
                    PlayerPrefs.Save();
                }
                else
                {
                    txtBonusGold.gameObject.SetActive(false);
                    txtBn.text = "+" + 30;
                }
                SetStarLevel(level, chapter, 1);
                FBManagerEvent.Instance.PostPassLevel(level, chapter, 1);
            }
        }

        UISound.Instance.PlayWin();

        int totalLevelUnlocked = 0;
        // Counts every level with at least one stored star across chapters 1 to 5 and levels 1 to
        // 100 (500 keys), then saves the total for the leaderboard call below.
        for (int i = 0; i < 5; i++)
        {
            int levelChapterUnlocked = 0;
            for (int j = 0; j < 100; j++)
            {
                if (PlayerPrefs.GetInt("StarLevel" + (j + 1) + "Chapter" + (i + 1), 0) > 0)
                {
                    levelChapterUnlocked++;
                }
            }
            totalLevelUnlocked += levelChapterUnlocked;
        }

        PlayerPrefs.SetInt("TotalLevelUnlock", totalLevelUnlocked);
        PlayerPrefs.Save();

        // Lower ink is better. A missing key reads as 101, so any first score of 100 or less is
        // stored.
        if ((float)UIController.Instance._point < PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level, 101))
        {
            PlayerPrefs.SetFloat("YourBestC" + chapter + "L" + level, (float)UIController.Instance._point);
            PlayerPrefs.Save();
        }

        // With no saved name, the top-three rows are blanked and the name panel opens;
        // PostUserName later fills them in.
        if (PlayerPrefs.GetString("FullName", string.Empty) == string.Empty)
        {
            txtCurrentUser.text = "YOU";
            txtUserInk.text = "" + PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level) + "%";
            txtTop1Name.text = string.Empty; txtTop2Name.text = string.Empty; txtTop3Name.text = string.Empty;
            txtTop1Ink.text = string.Empty; txtTop2Ink.text = string.Empty; txtTop3Ink.text = string.Empty;
            panelName.SetActive(true);
        }
        else
        {
            StartCoroutine(_PostName(PlayerPrefs.GetString("idDeviceUserName"), PlayerPrefs.GetString("FullName")));
            txtCurrentUser.text = string.Empty + PlayerPrefs.GetString("FullName");
            txtUserInk.text = "" + PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level) + "%";

            int id = PlayerPrefs.GetInt("id");
            // The best score is sent to the server only when it beats ProcessInLevel's top3 value;
            // either way the top list is fetched.
            if (PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level, 101) < ProcessInLevel.Instance.top3)
            {
                GamePlayController.Instance.PostPointToServer(id, chapter, level, PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level, 101));
            }

            StartCoroutine(_GetTopPoint(chapter, level));


        }

        // Submits to the second entry of the leaderboard list, after TotalLevelUnlock has been
        // saved above.
        LeaderboardCustomAndroid.Instance.SummitScores(LeaderboardCustomAndroid.Instance.lbs[1].leaderboardID, "TotalLevelUnlocked");

        if (GamePlayController.Instance.sprite != null)
        {
            ScreenShot.sprite = GamePlayController.Instance.sprite;
        }
        // These three coroutines run in parallel with waits of 0.5 s, 1 s and 1.3 s, so the
        // screenshot moves first, then the texts, then the stars.
        StartCoroutine(SetOrder());
        StartCoroutine(ShowTxtLevel(level));
        StartCoroutine(ShowStarCoroutine(level, chapter));
    }

    /// <summary>
    /// Registers the saved name for this device again. Only the outcome is logged, and no stored
    /// value changes.
    /// </summary>
    IEnumerator _PostName(string idDeviceUserName, string name)
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/InsertUsers/?FullName=" + UnityWebRequest.EscapeURL(name) + "&UserName=" + UnityWebRequest.EscapeURL(idDeviceUserName));
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("PostName");
        }
    }

    /// <summary>
    /// Waits 0.3 s and then fetches the top three for this chapter and level. Each row is filled
    /// for 1, 2 or 3 entries and blanked where there is no entry. An empty or null result blanks
    /// all rows, and a longer list matches no branch, so the rows stay as they were.
    /// </summary>
    IEnumerator _GetTopPoint(int chapter, int level)
    {
        yield return new WaitForSeconds(0.3f);
        using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/UsersPoint/GetTop3?ChapterId=" + chapter + "&LevelId=" + level);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Get Top Point complete!");
            string jsonData = www.downloadHandler.text;
            _point = ConvertJsonTopPoint.Point.FromJson(jsonData);
            if (_point != null && _point.DataResponse.Length > 0)
            {
                if (_point.DataResponse.Length == 1)
                {
                    txtTop1Name.text = _point.DataResponse[0].FullName; txtTop1Ink.text = "" + _point.DataResponse[0].Point + "%";
                    txtTop2Name.text = string.Empty; txtTop2Ink.text = string.Empty;
                    txtTop3Name.text = string.Empty; txtTop3Ink.text = string.Empty;
                }
                if (_point.DataResponse.Length == 2)
                {
                    txtTop1Name.text = _point.DataResponse[0].FullName; txtTop1Ink.text = "" + _point.DataResponse[0].Point + "%";
                    txtTop2Name.text = _point.DataResponse[1].FullName; txtTop2Ink.text = "" + _point.DataResponse[1].Point + "%";
                    txtTop3Name.text = string.Empty; txtTop3Ink.text = string.Empty;
                }
                if (_point.DataResponse.Length == 3)
                {
                    txtTop1Name.text = _point.DataResponse[0].FullName; txtTop1Ink.text = "" + _point.DataResponse[0].Point + "%";
                    txtTop2Name.text = _point.DataResponse[1].FullName; txtTop2Ink.text = "" + _point.DataResponse[1].Point + "%";
                    txtTop3Name.text = _point.DataResponse[2].FullName; txtTop3Ink.text = "" + _point.DataResponse[2].Point + "%";
                }
            }
            else
            {
                txtTop1Name.text = string.Empty; txtTop2Name.text = string.Empty; txtTop3Name.text = string.Empty;
                txtTop1Ink.text = string.Empty; txtTop2Ink.text = string.Empty; txtTop3Ink.text = string.Empty;
            }
        }
    }

    IEnumerator SetOrder()
    {
        yield return new WaitForSeconds(0.5f);
        // Index 3 among its parent's children decides which sibling UI elements draw over or under
        // the screenshot.
        ScreenShot.transform.SetSiblingIndex(3);
    }

    IEnumerator ShowTxtLevel(int level)
    {
        yield return new WaitForSeconds(1f);
        txtLevel.gameObject.SetActive(true);
        txtLevel.text = "Level " + level;
        txtInkUse.gameObject.SetActive(true);
        txtInkUse.text = "InkUse: " + (float)UIController.Instance._point + "%";
    }

    /// <summary>
    /// The tier is worked out again from the current ink value, using the same limits as Start, so
    /// the stars shown match the reward paid.
    /// </summary>
    IEnumerator ShowStarCoroutine(int level, int chapter)
    {
        yield return new WaitForSeconds(1.3f);
        if (UIController.Instance != null)
        {
            ink = UIController.Instance.p;
            if (ink >= 66)
            {
                ThreeStar();
            }
            else if (ink <= 66 && ink > 33)
            {
                TwoStar();
            }
            else
            {
                OneStar();
            }
        }

        // Only chapter 1, level 100 opens the ending story. The panel is activated and moved to
        // the last sibling index so it draws on top.
        if (chapter == 1 && level == 100)
        {
            UIController.Instance.panelStory.SetActive(true);
            UIController.Instance.panelStory.transform.SetAsLastSibling();
            StartCoroutine(_ShowEndStory1());

        }
    }

    IEnumerator _ShowEndStory1()
    {
        // The 0.1 s wait gives the newly activated story panel time to run Start, so
        // PanelStory.Instance can be set on its first activation.
        yield return new WaitForSeconds(0.1f);
        PanelStory.Instance.ShowEndStoryChapter1();
    }

    /// <summary>
    /// Never lowers a record: with a stored 3 and a new 2 nothing is written. An equal value is
    /// written again.
    /// </summary>
    public void SetStarLevel(int level, int chapter, int star)
    {
        int starLevel = PlayerPrefs.GetInt("StarLevel" + level + "Chapter" + chapter);
        if (star >= starLevel)
        {
            PlayerPrefs.SetInt("StarLevel" + level + "Chapter" + chapter, star);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
        // Spins the effect object clockwise at 25 degrees per second, independent of frame rate.
        EF.transform.Rotate(new Vector3(0, 0, Time.deltaTime * -25));
    }

    /// <summary>
    /// Returns null for an empty path or a missing file. Otherwise the file bytes are decoded into
    /// a new texture, whose size LoadImage replaces, and wrapped in a sprite with a centred pivot.
    /// </summary>
    Sprite LoadSprite(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            return sprite;
        }
        return null;
    }

    IEnumerator EndFrame()
    {
        // Finishes at the end of the current frame; a caller that only starts it carries on at
        // once.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Ads show only after level 7. AdsTime is stored in 90-second steps. For example, at 200 s
    /// timeNow is 3, and with a stored AdsTime of 2 the check 200 ≥ 180 passes. AdsTime becomes 3,
    /// so the next ad needs 270 s. No ad shows after a gold doubling or when RemoveAds is set.
    /// </summary>
    public void ShowAdsAfterState()
    {
        int level = PlayerPrefs.GetInt("LoadLevelNumber", 1);
        if (level > 7)
        {
            int lastTimeShowAds = PlayerPrefs.GetInt("AdsTime", 0);
            int timeNow = (int)(Time.realtimeSinceStartup / 90) + 1;
            if (Time.realtimeSinceStartup >= lastTimeShowAds * 90 && !X2done)
            {
                if (timeNow >= lastTimeShowAds)
                {
                    PlayerPrefs.SetInt("AdsTime", timeNow);
                    PlayerPrefs.Save();
                }
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
                {
                    AdsManager.Instance.ShowInterstitial();
                }
            }
        }
    }

    public void Share()
    {
        UISound.Instance.PlayClick();
    }

    public void Retry()
    {
        UISound.Instance.PlayClick();
        ShowAdsAfterState();
        StartCoroutine(EndFrame());
        // The next level is built before this panel is destroyed at the end of the frame by
        // DestroyPanel.
        GamePlayController.Instance.InstantiateLevel();
        StartCoroutine(DestroyPanel());
    }

    public void Next()
    {
        UISound.Instance.PlayClick();
        ShowAdsAfterState();
        StartCoroutine(EndFrame());
        // Reads the key without a default, so a missing key gives 0 and level 1 is loaded.
        int level = PlayerPrefs.GetInt("LoadLevelNumber") + 1;
        if (level <= 100)
        {
            PlayerPrefs.SetInt("LoadLevelNumber", level);
            PlayerPrefs.Save();
            GamePlayController.Instance.InstantiateLevel();
            StartCoroutine(DestroyPanel());
        }
        else
        {
            // Past level 100 nothing loads; a coming-soon label shows for one second and the panel
            // stays.
            txtComingSoon.SetActive(true);
            StartCoroutine(HideComingSoon());
        }
    }

    IEnumerator HideComingSoon()
    {
        yield return new WaitForSeconds(1f);
        txtComingSoon.SetActive(false);
    }

    IEnumerator DestroyPanel()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

    #region pop up 3 star win

    public void OneStar()
    {
        Star1.SetActive(true);
        UISound.Instance.PlayGetStar1();
    }

    public void TwoStar()
    {
        Star1.SetActive(true);
        UISound.Instance.PlayGetStar1();
        StartCoroutine(TwoStarCoroutine());
    }

    /// <summary>
    /// The second star follows the first after 0.45 s, and ThreeStarCoroutine adds the third 0.45 s
    /// after that.
    /// </summary>
    IEnumerator TwoStarCoroutine()
    {
        yield return new WaitForSeconds(0.45f);
        Star2.SetActive(true);
        UISound.Instance.PlayGetStar2();
    }

    public void ThreeStar()
    {
        Star1.SetActive(true);
        UISound.Instance.PlayGetStar1();
        StartCoroutine(ThreeStarCoroutine());

    }

    IEnumerator ThreeStarCoroutine()
    {
        yield return new WaitForSeconds(0.45f);
        Star2.SetActive(true);
        UISound.Instance.PlayGetStar2();
        yield return new WaitForSeconds(0.45f);
        Star3.SetActive(true);
        UISound.Instance.PlayGetStar3();
    }

    #endregion

    #region x2Gold
    /// <summary>
    /// Only the first click with no pending video plays the "play" animation on track 1 and asks
    /// for a rewarded video. Later clicks just show imgFill.
    /// </summary>
    public void ClickX2Gold()
    {
        UISound.Instance.PlayClick();
        if (X2done == false && X2 == false)
        {
            X2 = true;
            SpineVideo.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.SetAnimation(1, "play", false);
            AdsManager.Instance.ShowVideoAds();
        }
        else
        {
            imgFill.SetActive(true);
        }

    }

    /// <summary>
    /// Pays the same tier again, using the same limits as Start. On a first-time tier Start has
    /// already paid, so this second payment doubles it: 75 plus bonus 10 becomes 85 more, shown as
    /// "+170". On a repeated tier Start paid nothing, so this adds the plain tier amount and shows
    /// it.
    /// </summary>
    public void SetX2Gold()
    {
        ink = UIController.Instance.p;
        if (ink >= 66)
        {
            if (firstS)
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                if (GamePlayController.Instance.goldBonus > 0)
                {
                    txtBonusGold.text = "+" + 2 * (75 + GamePlayController.Instance.goldBonus);
                    currentGold += 75 + GamePlayController.Instance.goldBonus;
                }
                else
                {
                    // The text shows twice 75 because Start has already added the first 75.
                    txtBonusGold.text = "+" + 150;
                    currentGold += 75;
                }
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
            else
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                txtBonusGold.gameObject.SetActive(true);
                txtBonusGold.text = "+" + 75;
                currentGold += 75;
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
        }
        else if (ink <= 66 && ink > 33)
        {
            if (firstS)
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                if (GamePlayController.Instance.goldBonus > 0)
                {
                    txtBonusGold.text = "+" + 2 * (50 + GamePlayController.Instance.goldBonus);
                    currentGold += 50 + GamePlayController.Instance.goldBonus;
                }
                else
                {
                    txtBonusGold.text = "+" + 100;
                    currentGold += 50;
                }
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
            else
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                txtBonusGold.gameObject.SetActive(true);
                txtBonusGold.text = "+" + 50;
                currentGold += 50;
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
        }
        else
        {
            if (firstS)
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                if (GamePlayController.Instance.goldBonus > 0)
                {
                    txtBonusGold.text = "+" + 2 * (30 + GamePlayController.Instance.goldBonus);
                    currentGold += 30 + GamePlayController.Instance.goldBonus;
                }
                else
                {
                    txtBonusGold.text = "+" + 60;
                    currentGold += 30;
                }
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
            else
            {
                int currentGold = PlayerPrefs.GetInt("Gold", 0);
                txtBonusGold.gameObject.SetActive(true);
                txtBonusGold.text = "+" + 30;
                currentGold += 30;
                PlayerPrefs.SetInt("Gold", currentGold);
                PlayerPrefs.Save();
            }
        }

        // Marks the reward as paid, so ClickX2Gold and ShowAdsAfterState treat the doubling as
        // done.
        X2 = false;
        X2done = true;
    }
    #endregion

    public void RandomUserName()
    {
        UISound.Instance.PlayClick();
        // Builds an 8-character name from the 52 ASCII letters. It only fills the input field;
        // nothing is posted until PostUserName.
        string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        var stringChar = new char[8];
        var random = new System.Random();

        for (int i = 0; i < stringChar.Length; i++)
        {
            stringChar[i] = chars[random.Next(chars.Length)];
        }

        var finalString = new string(stringChar);
        inputName.text = finalString;
    }

    public void PostUserName()
    {
        UISound.Instance.PlayClick();
        // An empty field does nothing, so the name panel stays open.
        if (inputName.text != string.Empty)
        {
            string idDeviceUserName = PlayerPrefs.GetString("idDeviceUserName");
            int chapter = PlayerPrefs.GetInt("ChapterNumber", 1);
            int level = PlayerPrefs.GetInt("LoadLevelNumber", 1);
            // Sends the ink value of this run, not the stored best, with the new name.
            StartCoroutine(PostName(idDeviceUserName, inputName.text, chapter, level, (float)UIController.Instance._point));

            PlayerPrefs.SetString("FullName", inputName.text);
            PlayerPrefs.Save();

            txtCurrentUser.text = inputName.text;
            txtUserInk.text = "" + PlayerPrefs.GetFloat("YourBestC" + chapter + "L" + level) + "%";
            panelName.SetActive(false);
            UISound.Instance.PlayClose();
        }
    }

    IEnumerator PostName(string idDeviceUserName, string name, int chapter, int level, float point)
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/InsertUsers/?FullName=" + UnityWebRequest.EscapeURL(name) + "&UserName=" + UnityWebRequest.EscapeURL(idDeviceUserName));
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            string jsonData = www.downloadHandler.text;

            // A response exactly 45 characters long leads to a lookup in the full user list by
            // this device's UserName. The matching user is deleted and PostName starts again with
            // the same arguments; any other response is parsed as the new user's id.
            if (jsonData.Length == 45)
            {
                using UnityWebRequest www1 = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/GetAll");
                yield return www1.SendWebRequest();
                if (www1.isNetworkError || www1.isHttpError)
                {
                    Debug.Log(www1.error);
                }
                else
                {
                    string jsonData1 = www1.downloadHandler.text;
                    User user = User.FromJson(jsonData1);
                    long userId = 0;
                    for (int i = 0; i < user.DataResponse.Length; i++)
                    {
                        if (user.DataResponse[i].UserName == idDeviceUserName)
                        {
                            userId = user.DataResponse[i].Id;
                            break;
                        }
                    }
                    // With no listed user for this device there is nothing to delete, and posting
                    // again would only get the same answer.
                    if (userId == 0) yield break;
                    using UnityWebRequest www3 = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/DeleteUsers?Id=" + userId + "&");
                    yield return www3.SendWebRequest();
                    if (www3.isNetworkError || www3.isHttpError)
                    {
                        Debug.Log(www3.error);
                    }
                    else
                    {
                        Debug.Log("Delete user complete!");
                        StartCoroutine(PostName(idDeviceUserName, name, chapter, level, point));
                    }
                }
            }
            else
            {
                Debug.Log("Name post complete!");
                ConvertJsonGetId.IdUser idUser = ConvertJsonGetId.IdUser.FromJson(jsonData);
                if (idUser != null)
                {
                    long id = idUser.DataResponse.Id;
                    // The long id is stored as an int under "id", which Start reads on later wins
                    // to post scores.
                    PlayerPrefs.SetInt("id", (int)id);
                    GamePlayController.Instance.PostPointToServer(id, chapter, level, point);
                    // Refreshes the top three only after the score post has been started, so the
                    // list can include the new entry.
                    StartCoroutine(_GetTopPoint(chapter, level));
                }
            }
        }
    }

    public void DisableBtn()
    {
        // Turns off the Button components, not the objects, so the buttons stay visible but ignore
        // clicks.
        btnShare.GetComponent<Button>().enabled = false;
        btnRetry.GetComponent<Button>().enabled = false;
        btnNext.GetComponent<Button>().enabled = false;
    }

    public void EnableBtn()
    {
        btnShare.GetComponent<Button>().enabled = true;
        btnRetry.GetComponent<Button>().enabled = true;
        btnNext.GetComponent<Button>().enabled = true;
    }
}
