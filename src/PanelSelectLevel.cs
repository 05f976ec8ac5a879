/*
 * Builds and runs a sideways-scrolling level picker, with tiles taken from the container's
 * children and laid out in pages of six: two rows of three, each page 1070 units wide. Start loads
 * saved PNG screenshots from persistentDataPath into five 100-slot sprite arrays, one per chapter,
 * then paints each tile with its screenshot, star rating and lock overlay and scrolls to the page
 * of the current level. LoadImage and ReloadAllImage later repaint from those arrays, so they
 * depend on Start having filled them. Progress lives in PlayerPrefs keys such as
 * StarLevel{level}Chapter{chapter} and LevelCurrentC{chapter}. A level opens once the level before
 * it has at least one star, and level 1 of a later chapter opens once level 100 of the chapter
 * before has a star. Update drives the hold-to-scroll arrow buttons and the gold label, while
 * LoadLevel and Back hand control to GamePlayController and UIController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;

public class PanelSelectLevel : MonoBehaviour
{
    /// <summary>
    /// Horizontal normalized position 0 shows the first page and 1 the last; Start, SetPagePos and
    /// Update all write it.
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// Set by the pointer handlers below and read every frame by Update, which scrolls only while
    /// hold is set together with one direction.
    /// </summary>
    public bool left, right, hold;
    public GameObject btnLeft, btnRight;
    [Header("Scroll Custom")]
    public RectTransform container;
    /// <summary>
    /// numberLevel is the tile count taken from the container's children, and numPage is that count
    /// divided by six, rounded up.
    /// </summary>
    public int numberLevel, numPage;
    /// <summary>
    /// With offset 86.667 the three columns sit 178.33, 535 and 891.67 units from a page's left
    /// edge, so the middle column is centred in the 1070-wide page.
    /// </summary>
    public float containerWidth, containerHeight, offset;

    public Sprite defaultSprite;
    /// <summary>
    /// Index i holds the screenshot for level i+1, and a slot stays null when no file exists for
    /// it.
    /// </summary>
    public Sprite[] ImageChapter1, ImageChapter2, ImageChapter3, ImageChapter4, ImageChapter5;
    /// <summary>
    /// star is the filled sprite and hidenStar the empty one, passed to ShowStarLevel in that
    /// swapped order as its sp2 and sp1.
    /// </summary>
    public Sprite star, hidenStar;
    public Text txtGold;
    /// <summary>
    /// borderLevel2 marks the current level's tile in FollowLevelSprite, and every other tile gets
    /// borderLevel1.
    /// </summary>
    public Sprite borderLevel1, borderLevel2;

    void Start()
    {
        // On first run this seeds chapter 1 and level 1 and sets the flag so the block runs once,
        // with Save writing the values out at once.
        if (PlayerPrefs.GetInt("FirstPlay", 0) == 0)
        {
            GamePlayController.Instance.firstPlayTab = true;
            PlayerPrefs.SetInt("ChapterNumber", 1);
            PlayerPrefs.SetInt("LoadLevelNumber", 1);
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.Save();
        }
        // Reallocated here, so any sprites assigned in the inspector are discarded before the
        // screenshots load.
        ImageChapter1 = new Sprite[100];
        ImageChapter2 = new Sprite[100];
        ImageChapter3 = new Sprite[100];
        ImageChapter4 = new Sprite[100];
        ImageChapter5 = new Sprite[100];
        offset = 86.667f;
        //Định nghĩa số phần tử trong GRID
        numberLevel = container.childCount;
        //Định nghĩa chiều cao tổng của container
        containerHeight = 460f;
        
        //Xác định chiều rộng của container//chia cho 6 bởi có 6 phần tử trong 1 trang

        if (numberLevel / 6f - numberLevel / 6 > 0)
        {
            // A remainder means a partial last page: 100 tiles gives 100/6f = 16.67 against 16, so
            // numPage is 17.
            numPage = (numberLevel / 6) + 1;
        }
        else
        {
            numPage = numberLevel / 6;
        }
        // The container is sized to whole pages and shifted by half its width less half a page: 17
        // pages give width 18190 and x 8560, one page gives x 0.
        containerWidth = numPage * 1070f;
        container.sizeDelta = new Vector2(containerWidth, containerHeight);
        container.anchoredPosition = new Vector2(containerWidth / 2 - 535f, 0);
        // Tries all 500 chapter and level files up front, keeping a sprite only where a file
        // exists.
        for (int i = 0; i < 100; i++)
        {
            string path1 = Path.Combine(Application.persistentDataPath, "ScreenShotC1Lv" + (i + 1).ToString() + ".png");
            string path2 = Path.Combine(Application.persistentDataPath, "ScreenShotC2Lv" + (i + 1).ToString() + ".png");
            string path3 = Path.Combine(Application.persistentDataPath, "ScreenShotC3Lv" + (i + 1).ToString() + ".png");
            string path4 = Path.Combine(Application.persistentDataPath, "ScreenShotC4Lv" + (i + 1).ToString() + ".png");
            string path5 = Path.Combine(Application.persistentDataPath, "ScreenShotC5Lv" + (i + 1).ToString() + ".png");
            Sprite s1 = LoadSprite(path1);
            Sprite s2 = LoadSprite(path2);
            Sprite s3 = LoadSprite(path3);
            Sprite s4 = LoadSprite(path4);
            Sprite s5 = LoadSprite(path5);
            if (s1 != null)
            {
                ImageChapter1[i] = s1;
            }
            if (s2 != null)
            {
                ImageChapter2[i] = s2;
            }
            if (s3 != null)
            {
                ImageChapter3[i] = s3;
            }
            if (s4 != null)
            {
                ImageChapter4[i] = s4;
            }
            if (s5 != null)
            {
                ImageChapter5[i] = s5;
            }
        }
        //khởi tạo vị trí của các phần tử trong container
        for (int i = 0; i < numberLevel; i++)
        {
            // Read on every pass, so a tile's screenshot, stars and lock always come from the
            // chapter stored in prefs.
            int chapter = PlayerPrefs.GetInt("ChapterNumber");
            if (chapter == 1)
            {
                if (ImageChapter1[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter1[i];
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter1", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);

                ShowLockAndUnlock(i + 1, 1);
            }
            if (chapter == 2)
            {
                if (ImageChapter2[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter2[i];
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter2", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);

                ShowLockAndUnlock(i + 1, 2);
            }
            if (chapter == 3)
            {
                if (ImageChapter3[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter3[i];
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter3", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 3);
            }
            if (chapter == 4)
            {
                if (ImageChapter4[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter4[i];
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter4", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 4);
            }
            if (chapter == 5)
            {
                if (ImageChapter5[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter5[i];
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter5", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 5);
            }
            // Tiles are placed by index: i%6 picks row and column, top row y 115 and bottom row y
            // -115, and the page number adds a 1070-unit shift.
            RectTransform tile = container.GetChild(i).GetComponent<RectTransform>();
            Vector2 newPosition = Vector2.zero;
            //Tại đây mình định nghĩa vị trí của các phần tử tương ứng trên màn hình
            if (i == 0)
            {
                // First page, indices 0 to 5, uses no page shift; the later branches skip them
                // because they require i+1 > 6.
                newPosition = new Vector2(-containerWidth / 2 + offset * 0.5f + 135, 115f);
            }
            if (i == 1)
            {
                newPosition = new Vector2(-containerWidth / 2 + offset * 1.5f + 405, 115f);
            }
            if (i == 2)
            {
                newPosition = new Vector2(-containerWidth / 2 + offset * 2.5f + 675, 115f);
            }
            if (i == 3)
            {
                newPosition = new Vector2(-containerWidth / 2 + offset * 0.5f + 135, -115f);
            }
            if (i == 4)
            {
                newPosition = new Vector2(-containerWidth / 2 + offset * 1.5f + 405, -115f);
            }
            if (i == 5)
            {
                newPosition = new Vector2(-containerWidth / 2 + offset * 2.5f + 675, -115f);
            }

            // Page is (i+1)/6 for remainders 1 to 5: level 7 (i=6) lands on page 1, top left, at
            // -W/2 + 1070 + 178.33.
            if (i + 1 > 6 && (i + 1) % 6 == 1)
            {
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6) + offset * 0.5f + 135, 115f);
            }
            if (i + 1 > 6 && (i + 1) % 6 == 2)
            {
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6) + offset * 1.5f + 405, 115f);
            }
            if (i + 1 > 6 && (i + 1) % 6 == 3)

            {
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6) + offset * 2.5f + 675, 115f);
            }
            if (i + 1 > 6 && (i + 1) % 6 == 4)
            {
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6) + offset * 0.5f + 135, -115f);
            }
            if (i + 1 > 6 && (i + 1) % 6 == 5)
            {
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6) + offset * 1.5f + 405, -115f);
            }
            if (i + 1 > 6 && (i + 1) % 6 == 0)
            {
                // A multiple of six would count one page too far, so one is taken off: level 12
                // gives 12/6 - 1 = 1 and lands bottom right of page 1.
                newPosition = new Vector2(-containerWidth / 2 + 1070f * ((i + 1) / 6 - 1) + offset * 2.5f + 675, -115f);
            }

            tile.anchoredPosition = newPosition;
        }
        // pastPage works out to (level-1)/6, the zero-based page holding the current level: level
        // 6 gives 0, level 12 gives 1, level 13 gives 2.
        int currentChapter = PlayerPrefs.GetInt("ChapterNumber");
        int level = PlayerPrefs.GetInt("LevelCurrentC" + currentChapter);
        int pastPage = 0;
        if (level <= 6)
        {
            pastPage = 0;
        }
        else
        {
            if (level % 6 == 0)
            {
                pastPage = level / 6 - 1;
            }
            else if (level > 6)
            {
                pastPage = (level / 6);
            }
        }
        // The page is mapped onto 0 to 1 across the scrollable pages: page 2 of 17 gives 2/16 =
        // 0.125.
        scrollRect.horizontalNormalizedPosition = pastPage / (float)(numPage - 1);
    }
    /// <summary>
    /// level is 1-based and the tile is container child level-1. A level above 100 is ignored, and
    /// level 1 of chapter 1 is never locked here.
    /// </summary>
    public void ShowLockAndUnlock(int level, int chapter)
    {
        if (chapter == 1)
        {
            // Chapter 1 gates each level from 2 to 100 on the stars of the level before it.
            if (level != 1 && level <= 100)
            {
                int current = PlayerPrefs.GetInt("StarLevel" + (level - 1) + "Chapter" + chapter, 0);
                if (current < 1)
                {
                    // The child count marks the lock: fewer than 6 means none is attached yet, and
                    // exactly 6 means one was added, which stops a second lock being stacked.
                    if (container.GetChild(level - 1).childCount < 6)
                    {
                        Instantiate(Resources.Load<GameObject>("ImageLock"), container.GetChild(level - 1).transform);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.white;
                        // Moved to last sibling so the white label draws above the lock image.
                        container.GetChild(level - 1).Find("Text").SetAsLastSibling();
                    }
                }
                else
                {
                    if (container.GetChild(level - 1).childCount == 6)
                    {
                        // The clone name comes from Instantiate, which appends "(Clone)" to the
                        // prefab name; Destroy takes effect later in the frame, not on this line.
                        Destroy(container.GetChild(level - 1).Find("ImageLock(Clone)").gameObject);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.black;
                        container.GetChild(level - 1).Find("Text").SetAsFirstSibling();
                    }
                }
            }
        }
        else
        {
            if (level == 1)
            {
                // Level 1 of chapter 2 to 5 opens only once level 100 of the chapter before has a
                // star.
                int current = PlayerPrefs.GetInt("StarLevel100Chapter" + (chapter - 1), 0);
                if (current == 0)
                {
                    if (container.GetChild(level - 1).childCount < 6)
                    {
                        Instantiate(Resources.Load<GameObject>("ImageLock"), container.GetChild(level - 1).transform);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.white;
                        container.GetChild(level - 1).Find("Text").SetAsLastSibling();
                    }
                }
                else
                {
                    if (container.GetChild(level - 1).childCount == 6)
                    {
                        Destroy(container.GetChild(level - 1).Find("ImageLock(Clone)").gameObject);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.black;
                        container.GetChild(level - 1).Find("Text").SetAsFirstSibling();
                    }
                }
            }
            else if (level != 1 && level <= 100)
            {
                // Levels 2 to 100 of later chapters follow the same previous-level rule as chapter
                // 1.
                int current = PlayerPrefs.GetInt("StarLevel" + (level - 1) + "Chapter" + chapter, 0);
                if (current < 1)
                {
                    if (container.GetChild(level - 1).childCount < 6)
                    {
                        Instantiate(Resources.Load<GameObject>("ImageLock"), container.GetChild(level - 1).transform);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.white;
                        container.GetChild(level - 1).Find("Text").SetAsLastSibling();
                    }
                }
                else
                {
                    if (container.GetChild(level - 1).childCount == 6)
                    {
                        Destroy(container.GetChild(level - 1).Find("ImageLock(Clone)").gameObject);
                        container.GetChild(level - 1).Find("Text").GetComponent<Text>().color = Color.black;
                        container.GetChild(level - 1).Find("Text").SetAsFirstSibling();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the first s of the tile's three star images with sp2 and the rest with sp1: s = 2
    /// gives two filled stars and one empty. A value outside 0 to 3 leaves the images untouched.
    /// </summary>
    public void ShowStarLevel(int s, GameObject g, Sprite sp1, Sprite sp2)
    {
        if (s == 0)
        {
            
            g.transform.Find("Star").GetComponent<Image>().sprite = sp1;
            g.transform.Find("Star (1)").GetComponent<Image>().sprite = sp1;
            g.transform.Find("Star (2)").GetComponent<Image>().sprite = sp1;
        }
        else if (s == 1)
        {
            g.transform.Find("Star").GetComponent<Image>().sprite = sp2;
            g.transform.Find("Star (1)").GetComponent<Image>().sprite = sp1;
            g.transform.Find("Star (2)").GetComponent<Image>().sprite = sp1;
        }
        else if (s == 2)
        {
            g.transform.Find("Star").GetComponent<Image>().sprite = sp2;
            g.transform.Find("Star (1)").GetComponent<Image>().sprite = sp2;
            g.transform.Find("Star (2)").GetComponent<Image>().sprite = sp1;
        }
        else if (s == 3)
        {
            g.transform.Find("Star").GetComponent<Image>().sprite = sp2;
            g.transform.Find("Star (1)").GetComponent<Image>().sprite = sp2;
            g.transform.Find("Star (2)").GetComponent<Image>().sprite = sp2;
        }
    }

    /// <summary>
    /// Returns null for an empty path or a missing file; otherwise it decodes the file into a new
    /// texture on every call, which the caller owns.
    /// </summary>
    Sprite LoadSprite(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);

            // The 1x1 size is only a placeholder, since LoadImage resizes the texture to the
            // decoded image's dimensions.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);
            // The sprite covers the whole texture with a centred pivot.
            Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (s == null)
            {
                LoadSprite(path);

            }
            return s;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Called after a level is played. The panel is activated first so its coroutines can run, and
    /// Wait hides it again at the end of the frame. Only the played tile is repainted, plus the
    /// lock state of the next tile (level + 1), which this result may unlock. The tile's old
    /// screenshot texture is freed.
    /// </summary>
    public void LoadImage()
    {
        // Activated first because StartCoroutine needs an active GameObject; Wait deactivates it
        // again.
        gameObject.SetActive(true);
        int level = PlayerPrefs.GetInt("LoadLevelNumber");
        int chapter = PlayerPrefs.GetInt("ChapterNumber");
        string path = Path.Combine(Application.persistentDataPath, "ScreenShotC" + chapter.ToString() + "Lv" + level.ToString() + ".png");
        // EndFrame only yields once, so nothing here waits for it, and the code below runs in this
        // same call.
        StartCoroutine(EndFrame());
        Sprite s = LoadSprite(path);


        if (chapter == 1)
        {
            // The old texture is destroyed before its slot is replaced. If the new file is
            // missing, s is null and the tile's Image is left with no sprite.
            if (ImageChapter1[level - 1] != null) Destroy(ImageChapter1[level - 1].texture);
            ImageChapter1[level - 1] = s;
            container.GetChild(level - 1).GetComponent<Image>().sprite = ImageChapter1[level - 1];
            int starCount = PlayerPrefs.GetInt("StarLevel" + level + "Chapter1", 0);
            ShowStarLevel(starCount, container.GetChild(level - 1).gameObject, hidenStar, star);
            // The next tile's lock depends on this level's stars, so it is refreshed straight
            // after them.
            ShowLockAndUnlock(level + 1, 1);
        }
        if (chapter == 2)
        {
            if (ImageChapter2[level - 1] != null) Destroy(ImageChapter2[level - 1].texture);
            ImageChapter2[level - 1] = s;
            container.GetChild(level - 1).GetComponent<Image>().sprite = ImageChapter2[level - 1];
            int starCount = PlayerPrefs.GetInt("StarLevel" + level + "Chapter2", 0);
            ShowStarLevel(starCount, container.GetChild(level - 1).gameObject, hidenStar, star);
            ShowLockAndUnlock(level + 1, 2);
        }
        if (chapter == 3)
        {
            if (ImageChapter3[level - 1] != null) Destroy(ImageChapter3[level - 1].texture);
            ImageChapter3[level - 1] = s;
            container.GetChild(level - 1).GetComponent<Image>().sprite = ImageChapter3[level - 1];
            int starCount = PlayerPrefs.GetInt("StarLevel" + level + "Chapter3", 0);
            ShowStarLevel(starCount, container.GetChild(level - 1).gameObject, hidenStar, star);
            ShowLockAndUnlock(level + 1, 3);
        }
        if (chapter == 4)
        {
            if (ImageChapter4[level - 1] != null) Destroy(ImageChapter4[level - 1].texture);
            ImageChapter4[level - 1] = s;
            container.GetChild(level - 1).GetComponent<Image>().sprite = ImageChapter4[level - 1];
            int starCount = PlayerPrefs.GetInt("StarLevel" + level + "Chapter4", 0);
            ShowStarLevel(starCount, container.GetChild(level - 1).gameObject, hidenStar, star);
            ShowLockAndUnlock(level + 1, 4);
        }
        if (chapter == 5)
        {
            if (ImageChapter5[level - 1] != null) Destroy(ImageChapter5[level - 1].texture);
            ImageChapter5[level - 1] = s;
            container.GetChild(level - 1).GetComponent<Image>().sprite = ImageChapter5[level - 1];
            int starCount = PlayerPrefs.GetInt("StarLevel" + level + "Chapter5", 0);
            ShowStarLevel(starCount, container.GetChild(level - 1).gameObject, hidenStar, star);
            ShowLockAndUnlock(level + 1, 5);
        }
        // Hides the panel at the end of this frame, after the repaint above.
        StartCoroutine(Wait());
    }
    /// <summary>
    /// Yields to the end of the frame and does nothing after that.
    /// </summary>
    IEnumerator EndFrame()
    {
        yield return new WaitForEndOfFrame();
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Repaints every tile for the given chapter from the cached arrays without reloading files, so
    /// switching chapters reuses what Start loaded.
    /// </summary>
    public void ReloadAllImage(int chapter)
    {
        for (int i = 0; i < numberLevel; i++)
        {
            if (chapter == 1)
            {

                if (ImageChapter1[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter1[i];
                }
                else
                {
                    // Unlike Start, a missing screenshot resets the tile to defaultSprite, so no
                    // image from another chapter stays on it.
                    container.GetChild(i).GetComponent<Image>().sprite = defaultSprite;
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter1", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                // Level 1 of chapter 1 is always open, so any lock left on tile 0 by another
                // chapter is removed directly instead of going through ShowLockAndUnlock.
                if (i > 0)
                {
                    ShowLockAndUnlock(i + 1, 1);
                }
                else if (container.GetChild(i).childCount == 6)
                {
                    Destroy(container.GetChild(i).Find("ImageLock(Clone)").gameObject);
                    container.GetChild(i).Find("Text").GetComponent<Text>().color = Color.black;
                    container.GetChild(i).Find("Text").SetAsFirstSibling();
                }
            }
            if (chapter == 2)
            {
                if (ImageChapter2[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter2[i];
                }
                else
                {
                    container.GetChild(i).GetComponent<Image>().sprite = defaultSprite;
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter2", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 2);
            }
            if (chapter == 3)
            {
                if (ImageChapter3[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter3[i];
                }
                else
                {
                    container.GetChild(i).GetComponent<Image>().sprite = defaultSprite;
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter3", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 3);
            }
            if (chapter == 4)
            {
                if (ImageChapter4[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter4[i];
                }
                else
                {
                    container.GetChild(i).GetComponent<Image>().sprite = defaultSprite;
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter4", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 4);
            }
            if (chapter == 5)
            {
                if (ImageChapter5[i] != null)
                {
                    container.GetChild(i).GetComponent<Image>().sprite = ImageChapter5[i];
                }
                else
                {
                    container.GetChild(i).GetComponent<Image>().sprite = defaultSprite;
                }
                int starCount = PlayerPrefs.GetInt("StarLevel" + (i + 1) + "Chapter5", 0);
                ShowStarLevel(starCount, container.GetChild(i).gameObject, hidenStar, star);
                ShowLockAndUnlock(i + 1, 5);
            }
        }
    }
    /// <summary>
    /// Scrolls to the current level's page with the same (level-1)/6 rule as Start, then highlights
    /// that level's border.
    /// </summary>
    public void SetPagePos()
    {
        int chapter = PlayerPrefs.GetInt("ChapterNumber");
        int level = PlayerPrefs.GetInt("LevelCurrentC" + chapter);
        int pastPage = 0;
        if (level <= 6)
        {
            pastPage = 0;
        }
        else
        {
            if (level % 6 == 0)
            {
                pastPage = level / 6 - 1;
            }
            else if (level > 6)
            {
                pastPage = (level / 6);
            }
        }
        scrollRect.horizontalNormalizedPosition = pastPage / (float)(numPage - 1);
        FollowLevelSprite(level);
    }
    /// <summary>
    /// Exactly one tile, the one at level-1, gets borderLevel2; a level of 0 or past the tile count
    /// leaves every tile on borderLevel1.
    /// </summary>
    public void FollowLevelSprite(int level)
    {
        for (int i = 0; i < numberLevel; i++)
        {
            if (i != level - 1)
            {
                
                container.GetChild(i).Find("Border").GetComponent<Image>().sprite = borderLevel1;
            }
            else
            {
                container.GetChild(i).Find("Border").GetComponent<Image>().sprite = borderLevel2;
            }
        }
    }
    /// <summary>
    /// The arrows hide within 0.02 of either end. While held, the view moves 0.003 per frame, about
    /// 334 frames from one end to the other.
    /// </summary>
    void Update()
    {
        if (scrollRect.horizontalNormalizedPosition < 0.02f)
        {
            btnLeft.SetActive(false);
        }
        if (scrollRect.horizontalNormalizedPosition >= 0.02f)
        {
            btnLeft.SetActive(true);
        }
        if (scrollRect.horizontalNormalizedPosition > 0.98f)
        {
            btnRight.SetActive(false);
        }
        if (scrollRect.horizontalNormalizedPosition <= 0.98f)
        {
            btnRight.SetActive(true);
        }
        if (hold && left && scrollRect.horizontalNormalizedPosition > 0)
        {
            scrollRect.horizontalNormalizedPosition -= 0.003f;
        }
        if (hold && right && scrollRect.horizontalNormalizedPosition < 1)
        {
            scrollRect.horizontalNormalizedPosition += 0.003f;
        }
        UpdateGold();
    }
    /// <summary>
    /// Runs every frame from Update, so the label follows changes to the Gold pref.
    /// </summary>
    public void UpdateGold()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        txtGold.text = string.Empty + gold;
    }
    /// <summary>
    /// Each press selects one direction and clears the other; release clears all three flags, which
    /// stops the scrolling in Update.
    /// </summary>
    public void OnMouseDownLeft()
    {
        hold = true;
        left = true;
        right = false;
    }
    public void OnMouseDownRight()
    {
        hold = true;
        right = true;
        left = false;
    }
    public void OnMouseup()
    {
        hold = false;
        left = false;
        right = false;
    }
    public void DestroyPanelSelectLevel()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Resets the scroll to the current level's page, hides the scroll view and makes both arrows
    /// transparent, then switches panels after a delay.
    /// </summary>
    public void Back()
    {
        UISound.Instance.PlayClickBack();
        SetPagePos();
        UIController.Instance.ShowAnimLevel();
        scrollRect.gameObject.SetActive(false);
        // Alpha 0 hides the arrows' images while their GameObjects stay active.
        btnLeft.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        btnRight.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        StartCoroutine(HideAnimLevel());
    }
    /// <summary>
    /// Waits 0.4 seconds and then to the end of the frame before swapping to the chapter panel and
    /// deactivating this one.
    /// </summary>
    IEnumerator HideAnimLevel()
    {
        yield return new WaitForSeconds(0.4f);
        yield return new WaitForEndOfFrame();
        UIController.Instance.HideAnimChapter();
        UIController.Instance.ShowPanelSelectChapter();
        gameObject.SetActive(false);
        // Moved to last siblings so these two objects draw above the chapter panel just shown.
        UIController.Instance.AnimObject.transform.SetAsLastSibling();
        UIController.Instance.panellimitOffer.transform.SetAsLastSibling();
    }
    /// <summary>
    /// The local numberLevel hides the field, and from here on it holds the clicked level, not the
    /// tile count.
    /// </summary>
    public void LoadLevel()
    {
        UIController.Instance.AnimObject.SetActive(false);
        UISound.Instance.PlayClick();

        // The clicked button's name must hold the level number from its sixth character onward,
        // since int.Parse throws otherwise: characters "12" from index 5 give level 12.
        int numberLevel = int.Parse(EventSystem.current.currentSelectedGameObject.name.Substring(5));
        int chapter = PlayerPrefs.GetInt("ChapterNumber");
        // This mirrors ShowLockAndUnlock, so a locked tile does nothing: chapter 1 level 1 always
        // opens, level 1 of a later chapter needs a star on level 100 of the chapter before, and
        // any other level needs a star on the level before it.
        if ((chapter == 1 && numberLevel == 1) || PlayerPrefs.GetInt(numberLevel == 1 ? "StarLevel100Chapter" + (chapter - 1) : "StarLevel" + (numberLevel - 1) + "Chapter" + chapter, 0) > 0)
        {
            // LoadImage reads this key back to choose which tile to repaint after the level is
            // played.
            PlayerPrefs.SetInt("LoadLevelNumber", numberLevel);
            PlayerPrefs.Save();
            gameObject.SetActive(false);
            GamePlayController.Instance.InstantiateLevel();
        }

    }

    /// <summary>
    /// Both button handlers play a click sound and open their panel only when a UIController
    /// instance exists.
    /// </summary>
    public void ShowPanelReward()
    {
        UISound.Instance.PlayClick();
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelReward();
        }
    }
    public void GoShop()
    {
        UISound.Instance.PlayClick();
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelShop();
        }
    }

}
