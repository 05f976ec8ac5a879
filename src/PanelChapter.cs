/*
 * Runs the chapter selection screen. LoadImage, called from Start, shows a preview picture from
 * PanelSelectLevel for each of five chapters, sums each chapter's saved stars, and locks or
 * unlocks chapters 2 to 5. It then saves the grand total and reports it to the first leaderboard.
 * LoadChapter reads which button was pressed and either plays the chapter 1 story, enters chapter
 * 1 through HideAnimChapter, or flashes a coming-soon label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelChapter : MonoBehaviour
{
    public GameObject left, right, scroll;
    public Image[] CurrentLevel;
    public Sprite imageDefault;
    public Text[] StarNum;
    public Sprite imgLock, imgUnlock;
    public GameObject[] Chapter;
    public Text txtGold;
    public GameObject txtComingSoon;

    public static PanelChapter Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        LoadImage();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateGold();
    }

    public void UpdateGold()
    {
        int gold = PlayerPrefs.GetInt(KeySave.Gold, 0);
        txtGold.text = "" + gold;
    }

    /// <summary>
    /// chapter is 1-based. A chapter counts as unlocked once level 100 of the chapter before it has
    /// a saved star value above 0; for example, chapter 3 checks "StarLevel100Chapter2". Children 1
    /// to 3 get the lock or unlock sprite, and child 5 is shown only while locked.
    /// </summary>
    public void ShowLockAndUnlockChapter(int chapter)
    {
        if (PlayerPrefs.GetInt("StarLevel100Chapter" + (chapter - 1), 0) > 0)
        {
            Chapter[chapter - 1].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = imgUnlock;
            Chapter[chapter - 1].transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = imgUnlock;
            Chapter[chapter - 1].transform.GetChild(3).GetChild(0).GetComponent<Image>().sprite = imgUnlock;
            Chapter[chapter - 1].transform.GetChild(5).gameObject.SetActive(false);
        }
        else
        {
            Chapter[chapter - 1].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = imgLock;
            Chapter[chapter - 1].transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = imgLock;
            Chapter[chapter - 1].transform.GetChild(3).GetChild(0).GetComponent<Image>().sprite = imgLock;
            Chapter[chapter - 1].transform.GetChild(5).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hàm load ảnh xem svg page
    /// </summary>
    public void LoadImage()
    {
        //set image mặc định (image ban đầu)
        for (int i = 0; i < CurrentLevel.Length; i++)
        {
            // Every preview is reset first, so a chapter with no saved level keeps the default
            // sprite.
            CurrentLevel[i].sprite = imageDefault;
        }
        int[] currentLevel = new int[5];
        int[] currentPage = new int[5];
        for (int i = 0; i < currentLevel.Length; i++)
        {
        // An unset level reads 0, which later skips that chapter's preview.
        currentLevel[i] = PlayerPrefs.GetInt("LevelCurrentC" + (i + 1));

        //Xác định map nào để show image
        if (currentLevel[i] <= 6)
        {
            currentPage[i] = 0;
        }
        else
        {
            // Pages hold six levels and are 0-based. A multiple of six such as 12 gives 12 / 6 - 1
            // = 1, and any other level such as 13 gives 13 / 6 = 2.
            if (currentLevel[i] % 6 == 0)
            {
                currentPage[i] = currentLevel[i] / 6 - 1;
            }
            else
            {
                if (currentLevel[i] > 6)
                {
                   currentPage[i] = currentLevel[i] / 6;
                }
            }
        }
        }

        

        // page * 6 indexes the first level image of that page in PanelSelectLevel's per-chapter
        // arrays, so level 13 gives page 2 and index 12.
        PanelSelectLevel panelSelectLevel = UIController.Instance.PanelSelectLevel.GetComponent<PanelSelectLevel>();

        //show image level 1 trên Panel Home
        if (currentLevel[0] > 0 && panelSelectLevel.ImageChapter1[currentPage[0] * 6] != null)
        {
            CurrentLevel[0].sprite = panelSelectLevel.ImageChapter1[currentPage[0] * 6];
        }

        //show image level 2 trên Panel Home
        if (currentLevel[1] > 0 && panelSelectLevel.ImageChapter2[currentPage[1] * 6] != null)
        {
            CurrentLevel[1].sprite = panelSelectLevel.ImageChapter2[currentPage[1] * 6];
        }

        //show image level 3 trên Panel Home
        if (currentLevel[2] > 0 && panelSelectLevel.ImageChapter3[currentPage[2] * 6] != null)
        {
            CurrentLevel[2].sprite = panelSelectLevel.ImageChapter3[currentPage[2] * 6];
        }

        //show image level 4 trên Panel Home
        if (currentLevel[3] > 0 && panelSelectLevel.ImageChapter4[currentPage[3] * 6] != null)
        {
            CurrentLevel[3].sprite = panelSelectLevel.ImageChapter4[currentPage[3] * 6];
        }

        //show image level 5 trên Panel Home
        if (currentLevel[4] > 0 && panelSelectLevel.ImageChapter5[currentPage[4] * 6] != null)
        {
            CurrentLevel[4].sprite = panelSelectLevel.ImageChapter5[currentPage[4] * 6];
        }

        // Each chapter's stars are the sum of levels 1 to 100, shown with three digits; for
        // example, 45 becomes "045/300". Chapter 1 is never passed to ShowLockAndUnlockChapter.
        int TotalStar = 0;
        for (int i = 0; i < 5; i++)
        {
            int starChapter = 0;
            for (int j = 0; j < 100; j++)
            {
                starChapter += PlayerPrefs.GetInt("StarLevel" + (j + 1) + "Chapter" + (i + 1), 0);
                StarNum[i].text = string.Format("{0:000}", starChapter) + "/300";

            }
            TotalStar += starChapter;
            if (i > 0)
            {
                ShowLockAndUnlockChapter(i + 1);
            }
        }


        // The total is saved before SummitScores reads it back from PlayerPrefs. This call needs
        // LeaderboardCustomAndroid.Instance to be set and lbs to have at least one entry.
        PlayerPrefs.SetInt(KeySave.TotalStar, TotalStar);
        PlayerPrefs.Save();
        LeaderboardCustomAndroid.Instance.SummitScores(LeaderboardCustomAndroid.Instance.lbs[0].leaderboardID, KeySave.TotalStar);
    }

    public void LoadChapter()
    {
        UISound.Instance.PlayClick();

        if (UIController.Instance != null)
        {

            // The chapter number is the pressed button's name after its first seven characters, so
            // a name such as "Chapter2" gives 2; int.Parse throws if that remainder is not a
            // number.
            int indexChapter = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(7));

            if (indexChapter == 1)
            {

                // On the first play the story panel opens instead, and the story starts after 0.1
                // s. ContinueLoadChapter1 repeats the entry done in the branch below and also
                // clears firstPlayTab.
                if (GamePlayController.Instance.firstPlayTab)
                {
                    UIController.Instance.panelStory.SetActive(true);
                    UIController.Instance.panelStory.transform.SetAsLastSibling();

                    StartCoroutine(_ShowStory1());
                }

                else
                {
                    // The previous chapter must be read before ChapterNumber is overwritten,
                    // because HideAnimChapter compares the two to decide whether to reload the
                    // level images.
                    int previousChapter = PlayerPrefs.GetInt(KeySave.ChapterNumber);

                    UIController.Instance.ShowAnimChapter();
                    left.SetActive(false); right.SetActive(false); scroll.SetActive(false);
                    PlayerPrefs.SetInt(KeySave.ChapterNumber, indexChapter);
                    PlayerPrefs.Save();
                    StartCoroutine(HideAnimChapter(indexChapter, previousChapter));
                }
            }

            // Chapter 2 only flashes the coming-soon label for 2 s; other numbers do nothing.
            if (indexChapter == 2)
            {
                txtComingSoon.SetActive(true);
                StartCoroutine(HideComingSoon());
            }
        }
    }


    public void ContinueLoadChapter1()
    {
        GamePlayController.Instance.firstPlayTab = false;
        UIController.Instance.panelStory.SetActive(false);
        
        int indexChapter = 1;

        int previousChapter = PlayerPrefs.GetInt(KeySave.ChapterNumber);

        UIController.Instance.ShowAnimChapter();
        left.SetActive(false); right.SetActive(false); scroll.SetActive(false);
        PlayerPrefs.SetInt(KeySave.ChapterNumber, indexChapter);
        PlayerPrefs.Save();
        StartCoroutine(HideAnimChapter(indexChapter, previousChapter));
        
        
    }


    IEnumerator _ShowStory1()
    {
        yield return new WaitForSeconds(0.1f);
        PanelStory.Instance.ShowStoryChapter1();
    }

    IEnumerator HideComingSoon()
    {
        yield return new WaitForSeconds(2);
        txtComingSoon.SetActive(false);
    }

    /// <summary>
    /// Opens the level panel and waits a frame before reloading its images, which happens only if
    /// the chapter changed. After another 0.35 s and a frame, it hides the transition animation and
    /// deactivates this panel.
    /// </summary>
    IEnumerator HideAnimChapter(int chapter, int previousChapter)
    {
        UIController.Instance.ShowPanelSelectLevel();
        yield return new WaitForEndOfFrame();
        
        if (chapter != previousChapter)
        {
            UIController.Instance.ReloadImageLevel(chapter);
        }
        yield return new WaitForSeconds(0.35f);
        yield return new WaitForEndOfFrame();
        UIController.Instance.HideAnimChapter();
        gameObject.SetActive(false);
    }

    public void DestroyChapterSelect()
    {
        Destroy(gameObject);
    }

    public void BackHome()
    {
        UISound.Instance.PlayClickBack();
        FadeEF.Instance.FadeOut();
        StartCoroutine(BackToHome());
        UIController.Instance.AnimObject.SetActive(false);
    }

    /// <summary>
    /// After 0.5 s the main menu comes back, and the shop panel shared with UIController is moved
    /// under the main menu canvas before this panel is hidden.
    /// </summary>
    IEnumerator BackToHome()
    {
        yield return new WaitForSeconds(0.5f);
        GamePlayController.Instance.ShowPanelMainMenu();
        GamePlayController.Instance.showMainMenu = true;
        UIController.Instance.panelShop.transform.SetParent(GamePlayController.Instance.CanvasMainMenu.transform);
        gameObject.SetActive(false);
    }

    public void GoShop()
    {
        UISound.Instance.PlayClick();
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelShop();
        }
    }

    public void Reward()
    {
        UISound.Instance.PlayClick();
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelReward();
        }
    }

    public void ShowChapter()
    {
        left.SetActive(true);
        right.SetActive(true);
        scroll.SetActive(true);
    }
}
