/*
 * Runs one scene's play loop. It fits the side walls to the camera, keeps daily play counters in
 * PlayerPrefs, loads a level prefab from Resources and reacts once to the win or lost flags.
 * InstantiateLevel clears the previous map and drawings, then its Wait coroutine loads the chapter
 * and level stored in PlayerPrefs and resets the UI, ink and music. Other code sets win or lost;
 * Update then latches end and starts Win or Lost, which capture the screen, write a PNG on a
 * worker thread and show the result panel. Win and Lost both replace the shared sprite field.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

public class GamePlayController : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, not Awake, so code that reads it before this Start has run gets whatever
    /// the static held before, null on first load.
    /// </summary>
    public static GamePlayController Instance;

    /// <summary>
    /// Set by other code when the level is won or lost. Update acts on either one only while end is
    /// false, and InstantiateLevel clears all three.
    /// </summary>
    public bool win;
    public bool lost;
    public bool end;
    public GameObject DrawManager;
    public GameObject Bound0, Bound1;
    public bool mouseDown;
    public GameObject UIGamePlay;
    /// <summary>
    /// Holds the latest win or lost screenshot. Win and Lost destroy the old sprite and its texture
    /// before they assign a new one, so only one capture stays alive.
    /// </summary>
    [HideInInspector]
    public Sprite sprite;

    public GameObject CanvasMainMenu;
    public GameObject CanvasBG;
    public GameObject Drawing;




    [Header("Ball Sprites-------------------------------------")]
    public Sprite[] Ball1Sprite;
    public Sprite[] Ball2Sprite;

    public Sprite[] StatusBall1;
    public Sprite[] StatusBall2;


    [Header("BackGround--------------------------------------")]
    public GameObject BG;
    public Sprite[] BackGround;
    public GameObject PanelSelectLevel;
    /// <summary>
    /// Reset to 0 each time InstantiateLevel starts a level.
    /// </summary>
    public int goldBonus;
    public bool isPlaying;
    public bool firstPlayTab;
    /// <summary>
    /// Its initializer is true, so the first Start opens the main menu and background canvases and
    /// then clears it.
    /// </summary>
    public bool showMainMenu = true;

    /// <summary>
    /// Turning the panel on here lets its Awake and OnEnable run, because Unity skips them on
    /// inactive objects. LoadSelectLevel hides the panel again at the end of the first frame.
    /// </summary>
    private void Awake()
    {
        PanelSelectLevel.SetActive(true);
        StartCoroutine(LoadSelectLevel());
    }

    IEnumerator LoadSelectLevel()
    {
        yield return new WaitForEndOfFrame();
        PanelSelectLevel.SetActive(false);
    }

    void Start() {
        Application.targetFrameRate = 60;

        Instance = this;
        StopDraw();

        // Half the visible width in world units. With aspect 1.778 and orthographic size 5 it is
        // about 8.89, so the walls go to x = -9.39 and x = 9.39, just outside each screen edge.
        float camDistance = Camera.main.aspect * Camera.main.orthographicSize;
        Vector3 newPosition = Bound0.transform.position;
        newPosition.x = -camDistance - 0.5f;
        Bound0.transform.position = newPosition;
        Vector3 newPosition1 = Bound1.transform.position;
        newPosition1.x = camDistance + 0.5f;
        Bound1.transform.position = newPosition1;

        if(showMainMenu)
        {
            CanvasMainMenu.SetActive(true);
            CanvasBG.SetActive(true);
            showMainMenu = false;
        }


        // Applies to the whole 2D physics world, not just this object: nothing on the btnLaze
        // layer collides with anything on the Wall layer.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("btnLaze"), LayerMask.NameToLayer("Wall"));
        // Packs year, month and day into one integer, so two calls on the same calendar day give
        // equal values and the next day in the same month gives one more.
        int beforeDay = DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;
        int numberDayPlay = PlayerPrefs.GetInt("NumberDayPlay", 0);
        int dayPre = PlayerPrefs.GetInt("BeforeDayPlay", 0);
        // BeforeDayPlay is 0 only until a day has been stored. That first launch sets the day
        // count to 1, clears the daily flags and opens a window from today to today + 2.
        if (dayPre == 0)
        {
            numberDayPlay = 1;
            PlayerPrefs.SetInt("NumberDayPlay", numberDayPlay);
            PlayerPrefs.SetInt("BeforeDayPlay", beforeDay);
            PlayerPrefs.SetInt("dayLimitStart", beforeDay);
            PlayerPrefs.SetInt("dayLimitEnd", beforeDay + 2);
            PlayerPrefs.SetInt("DailyDone", 0);
            PlayerPrefs.SetInt("DoneReward1", 0);
            PlayerPrefs.SetInt("DoneReward2", 0);
            PlayerPrefs.SetInt("DoneReward3", 0);
            PlayerPrefs.Save();
        }
        else if (dayPre != beforeDay)
        {
            numberDayPlay += 1;
            PlayerPrefs.SetInt("NumberDayPlay", numberDayPlay);
            PlayerPrefs.SetInt("BeforeDayPlay", beforeDay);
            PlayerPrefs.SetInt("DailyDone", 0);
            PlayerPrefs.SetInt("DoneReward1", 0);
            PlayerPrefs.SetInt("DoneReward2", 0);
            PlayerPrefs.SetInt("DoneReward3", 0);

            int countReceived = 0;

            // Counts how many of received1 to received7 are above zero. Only when all seven are
            // set are they all cleared, so the seven-step cycle starts over.
            for (int i = 0; i < 7; i++)
            {
                if(PlayerPrefs.GetInt("received" + (i + 1)) > 0)
                {
                    countReceived++;
                }
            }

            if(countReceived == 7)
            {
                for (int i = 0; i < 7; i++)
                {
                    PlayerPrefs.SetInt("received" + (i + 1), 0);
                    PlayerPrefs.Save();
                }
            }

            // Worked example with a window that starts on day S and ends on S + 2. A first launch
            // on S + 3 gives 1 against the end, so showLimit becomes 1. A launch on S + 4 or later
            // resets showLimit to 0 and opens a new window from today. The end check then gives -2
            // and does nothing.
            if (beforeDay - PlayerPrefs.GetInt("dayLimitStart") >= 4)
            {
                PlayerPrefs.SetInt("showLimit", 0);
                PlayerPrefs.SetInt("dayLimitEnd", beforeDay + 2);
                PlayerPrefs.SetInt("dayLimitStart", beforeDay);
            }
            if (beforeDay - PlayerPrefs.GetInt("dayLimitEnd") == 1)
            {
                PlayerPrefs.SetInt("showLimit", 1);
            }
            PlayerPrefs.Save();
        }
        // Runs on every launch, whatever the day: AdsTime goes back to 0 and the device identifier
        // is stored under idDeviceUserName.
        PlayerPrefs.SetInt("AdsTime", 0);
        PlayerPrefs.SetString("idDeviceUserName", SystemInfo.deviceUniqueIdentifier);
        PlayerPrefs.Save();
    }

    #region Database

    /// <summary>
    /// Fetches the user list and parses it with ConvertFileJson.User.FromJson, then logs each
    /// UserName. A network or HTTP error only logs the error text.
    /// </summary>
    IEnumerator GetName()
    {
        UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/Users/GetAll");
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Form upload complete!");
            string jsonString = www.downloadHandler.text;
            ConvertFileJson.User user = ConvertFileJson.User.FromJson(jsonString);
            for (int i = 0; i < user.DataResponse.Length; i++)
            {
                Debug.Log(user.DataResponse[i].UserName);
            }
        }
    }
    #endregion

    #region Instantiate Level

    /// <summary>
    /// Starts or restarts a level. It removes the old map and the player's drawings, clears the
    /// outcome flags so Update can react again, and hands the actual loading to Wait.
    /// </summary>
    public void InstantiateLevel()
    {
        isPlaying = true;
        goldBonus = 0;
        FadeEF.Instance.FadeIn();

        if (ProcessInLevel.Instance != null)
        {
            ProcessInLevel.Instance.DestroyMap();
        }

        // Destroy takes effect only at the end of the frame. childCount therefore stays the same
        // during the loop, and every drawn child is queued for removal.
        if(Drawing.transform.childCount > 0)
        {
            for (int i = 0; i < Drawing.transform.childCount; i++)
            {
                Destroy(Drawing.transform.GetChild(i).gameObject);
            }  
        }

        win = false;
        lost = false;
        end = false;
        // Wait resumes on a later frame, after the queued Destroy calls have been applied, so the
        // new level prefab never overlaps the old map.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.01f);

        int chapterNum = PlayerPrefs.GetInt("ChapterNumber", 1);
        int lvNum = PlayerPrefs.GetInt("LoadLevelNumber", 1);

        // The path is built from the saved numbers; chapter 2, level 7 loads
        // "Chapter2/GameObjectC2LV7". If no such prefab exists, nothing is spawned and no progress
        // is saved, yet the UI, ink and music below are still reset.
        if (Resources.Load<GameObject>("Chapter" + chapterNum + "/GameObjectC" + chapterNum + "LV" + lvNum))
        {
            Instantiate(Resources.Load<GameObject>("Chapter" + chapterNum + "/GameObjectC" + chapterNum + "LV" + lvNum), transform);
            PlayerPrefs.SetInt("ChapterNumber", chapterNum);
            PlayerPrefs.SetInt("LevelCurrentC" + chapterNum, lvNum);
            int numLevelPlayed = PlayerPrefs.GetInt("NumLevelPlayedC" + chapterNum);
            // NumLevelPlayedC<chapter> keeps the highest level number ever loaded in that chapter,
            // so replaying an earlier level never lowers it.
            if (numLevelPlayed < lvNum)
            {
                PlayerPrefs.SetInt("NumLevelPlayedC" + chapterNum, lvNum);
                PlayerPrefs.Save();
            }
            PlayerPrefs.SetInt("LoadLevelNumber", lvNum);
            PlayerPrefs.Save();
        }

        UpdateBackGround();

        UIController.Instance.txtPercent.text = "100%";
        UIGamePlay.SetActive(true);
        UIController.Instance.hint = false;
        UIController.Instance.OnOffHint();
        EnableDraw();

        // Clears the ink already used and fills the ink bar, so each attempt starts with full ink.
        DrawManager.GetComponent<DrawingManager>().inkDown = 0;
        UIController.Instance.sliderInk.fillAmount = 1;
        UIController.Instance.EnableButtonClick();
        // Fades out audioBG[0] if it is playing. Only chapter 1 then fades in or starts
        // audioBG[1]; other chapters get no music here.
        if (BGmusic.Instance.audioBG[0].isPlaying)
        {
            BGmusic.Instance.FadeSoundOff(BGmusic.Instance.audioBG[0], 1, 0, 0.3f);
        }

        if (chapterNum == 1)
        {
            if (BGmusic.Instance.audioBG[1].isPlaying)
            {
                BGmusic.Instance.FadeSoundOn(BGmusic.Instance.audioBG[1], 1f, 0.05f, 0.5f);
            }
            else
            {
                BGmusic.Instance.PlayChapter1Music();
            }
        }
        UIController.Instance.SetSpriteInkBox();
    }

    #endregion

    private void Update()
    {
        // The end latch makes this block run once per level even though win stays true over later
        // frames.
        if (win && !end)
        {
            BGmusic.Instance.FadeSoundOff(BGmusic.Instance.audioBG[1], 1f, 0.1f, 0.5f);

            if(ProcessInLevel.Instance != null)
            {
                ProcessInLevel.Instance.HideHint();
                ProcessInLevel.Instance.HideTutorial();
            }
            
            end = true;
            UIController.Instance.DisableButtonClick();
            isPlaying = false;
            UIController.Instance.panelShop.SetActive(false);
            UIController.Instance.panelNotEnough.SetActive(false);
            StartCoroutine(Win());
        }

        // If win and lost both become true in the same frame, the win block sets end first, so the
        // lost block is skipped.
        if (lost && !end)
		{
            BGmusic.Instance.FadeSoundOff(BGmusic.Instance.audioBG[1], 1f, 0.1f, 0.5f);
            if (ProcessInLevel.Instance != null)
            {
                ProcessInLevel.Instance.HideHint();
                ProcessInLevel.Instance.HideTutorial();
            }
            end = true;

            isPlaying = false;
            UIController.Instance.panelShop.SetActive(false);
            UIController.Instance.DisableButtonClick();
			ProcessInLevel.Instance.SetStatusSprite(0, false);
            StartCoroutine(Lost());
		}
    }

    /// <summary>
    /// Reads the chapter and level that Wait saved when the level loaded; both read as 0 if they
    /// were never stored.
    /// </summary>
    IEnumerator Win()
    {
        int chapterNum = PlayerPrefs.GetInt("ChapterNumber");
        int lvNum = PlayerPrefs.GetInt("LoadLevelNumber");

        UIGamePlay.SetActive(false);
        // ReadPixels after WaitForEndOfFrame copies the finished frame, which no longer shows the
        // gameplay UI hidden on the line above.
        yield return new WaitForEndOfFrame();

        Texture2D image = new Texture2D(Screen.width, Screen.height);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        image.Apply();
        Texture2D newScreenshot = ScaleTexture(image, 640, 360);
        // The full-screen capture and the last outcome's screenshot are no longer shown.
        Destroy(image);
        if (sprite != null)
        {
            Destroy(sprite.texture);
            Destroy(sprite);
        }

        sprite = Sprite.Create(newScreenshot, new Rect(0, 0, newScreenshot.width, newScreenshot.height), new Vector2(0.5f, 0.5f));
        // PNG encoding stays on the main thread, because Unity texture calls must run there. Only
        // the file write is handed to the worker thread.
        byte[] imageBytes = newScreenshot.EncodeToPNG();

        // The file name carries chapter and level, for example ScreenShotC2Lv7.png, so each level
        // keeps its own last win picture and a new win replaces it.
        string path = Application.persistentDataPath + "/ScreenShotC" + chapterNum + "Lv" + lvNum + ".png";
				System.Threading.Thread writer = new System.Threading.Thread(() => {
				    Thread.Sleep(100);
				    File.WriteAllBytes(path, imageBytes);
				});
				writer.Start();



        // Clearing level 100 in a chapter below 5 calls PostUnlockChapter with that chapter
        // number.
        if (lvNum == 100 && chapterNum < 5)
        {
            FBManagerEvent.Instance.PostUnlockChapter(chapterNum);
        }
        // These waits use scaled time, so while PauseGame holds timeScale at 0 the win panel does
        // not appear.
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForEndOfFrame();    
        if (UIController.Instance != null)
        {
            StopDraw();
            UIController.Instance.ShowPanelWin();
        }
        yield return new WaitForSeconds(0.1f);
        // Reloads the thumbnails after the win panel appears, once the file is written.
        writer.Join();
        PanelSelectLevel.GetComponent<PanelSelectLevel>().LoadImage();

    }

    /// <summary>
    /// Resamples source into a new texture of the target size. incX reduces to 1 / targetWidth and
    /// incY to 1 / targetHeight, so pixel px maps to column px % targetWidth and row px /
    /// targetWidth (integer division). For a 640 wide target, px 650 samples at u = 10/640 and v =
    /// 1/360.
    /// </summary>
    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // GetPixelBilinear blends the four source pixels nearest each point, which smooths the
            // downscale from full screen.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * (Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Waits one second of scaled time so the losing moment is shown before the capture, which is
    /// smaller than the win capture at 512 by 288.
    /// </summary>
    IEnumerator Lost()
    {
        yield return new WaitForSeconds(1f);
        UIGamePlay.SetActive(false);
        yield return new WaitForEndOfFrame();

        Texture2D image = new Texture2D(Screen.width, Screen.height);
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        image.Apply();
        Texture2D newScreenshot = ScaleTexture(image, 512, 288);
        // The full-screen capture and the last outcome's screenshot are no longer shown.
        Destroy(image);
        if (sprite != null)
        {
            Destroy(sprite.texture);
            Destroy(sprite);
        }

        sprite = Sprite.Create(newScreenshot, new Rect(0, 0, newScreenshot.width, newScreenshot.height), new Vector2(0.5f, 0.5f));
        byte[] imageBytes = newScreenshot.EncodeToPNG();

        // A single fixed file name, so each loss overwrites the previous lost picture. The writer
        // thread is started and left to finish on its own.
        string path = Application.persistentDataPath + "/ScreenShotLost.png";
		new System.Threading.Thread(() => {
		    Thread.Sleep(100);
		    File.WriteAllBytes(path, imageBytes);
		}).Start();
       
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelLost();
            StopDraw();
        }
    }

    /// <summary>
    /// Plays the click sound, then reloads the same saved chapter and level through
    /// InstantiateLevel.
    /// </summary>
    public void Restart()
    {
        UISound.Instance.PlayClick();
        InstantiateLevel();
    }

    public void StopDraw()
    {
        DrawManager.SetActive(false);
    }

    /// <summary>
    /// The drawing object must be active before CanDraw is called on its DrawingManager component.
    /// </summary>
    public void EnableDraw()
    {
        DrawManager.SetActive(true);
        DrawManager.GetComponent<DrawingManager>().CanDraw();
    }

    public void ShowPanelMainMenu()
    {
        CanvasMainMenu.SetActive(true);
        CanvasBG.SetActive(true);
        CanvasMainMenu.GetComponent<MainMenuController>().TaptoStartEF();
    }

    /// <summary>
    /// BGType values 0 to 7 select the matching BackGround sprite, so the array needs at least
    /// eight entries. Any other value leaves the current sprite as it is.
    /// </summary>
    public void UpdateBackGround()
    {
        int bgtype = PlayerPrefs.GetInt("BGType", 0);
        switch (bgtype)
        {
            case 0:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[0];
                break;
            case 1:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[1];
                break;
            case 2:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[2];
                break;
            case 3:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[3];
                break;
            case 4:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[4];
                break;
            case 5:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[5];
                break;
            case 6:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[6];
                break;
            case 7:
                BG.GetComponent<SpriteRenderer>().sprite = BackGround[7];
                break;
            default:
                break;
        }
    }

    #region Database
    /// <summary>
    /// Sends the score as query parameters on a GET request and only logs the outcome. The using
    /// declaration disposes the request when the coroutine ends.
    /// </summary>
    IEnumerator PostPoint(long id, int chapter, int level, float point)
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:8081/api/UsersPoint/UpdateUsersPoint?UserId=" + id + "&ChapterId=" + chapter + "&LevelId=" + level + "&Point=" + point);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Point post complete!");
        }
    }

    public void PostPointToServer(long id, int chapter, int level, float point)
    {
        StartCoroutine(PostPoint(id, chapter, level, point));
    }

    #endregion end Database
    #region PAUSE GAME
    /// <summary>
    /// A timeScale of 0 stops physics and every WaitForSeconds coroutine, including Win, Lost and
    /// the gate timers. UnPauseGame sets it back to 1.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
    }
    public void UnPauseGame()
    {
        Time.timeScale = 1;
    }

    #endregion
}
