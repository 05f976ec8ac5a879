/*
 * Runs the game's HUD and menu panels: it keeps the ink gauge and gold text current, opens panels
 * by instantiating Resources prefabs or activating scene objects, and sells hints for gold. Start
 * publishes the static Instance, resets the gauge, and uses PlayerPrefs to decide whether the
 * limited-offer button shows. If it shows, a coroutine counts down to expiry, then hides the
 * button and stores the flag that keeps it hidden. Gold and offer state live in PlayerPrefs and
 * are saved after each change. Navigation methods also stop drawing through GamePlayController and
 * post events through FBManagerEvent.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run; other scripts
    /// reach the HUD through it.
    /// </summary>
    public static UIController Instance;
    [SerializeField]
    public Image sliderInk;
    [SerializeField]
    public Button[] listButton;
    [SerializeField]
    public GameObject animChapter;
    [SerializeField]
    public GameObject PanelSelectLevel;
    [SerializeField]
    public Text txtPercent;
    [SerializeField]
    public Text txtWidth;
    [SerializeField]
    public Text txtStar1;
    [SerializeField]
    public Text txtStar2;
    /// <summary>
    /// Remaining ink as a whole-number percentage, written by CaculatingInk; it goes negative once
    /// the line exceeds the limit.
    /// </summary>
    [SerializeField]
    public double p;
    /// <summary>
    /// Used ink as a percentage with two decimals, capped at 100 by CaculatingInk.
    /// </summary>
    [SerializeField]
    public double _point;
    public InputField ink;
    [SerializeField]
    public GameObject panelShop;
    /// <summary>
    /// Cleared in Start; once HintClick sets it, later hint clicks do nothing and charge nothing.
    /// </summary>
    public bool hint;
    public GameObject btnHint;
    public GameObject imgOffHint;
    public GameObject panelNotEnough;
    public GameObject txtComingSoon;
    public GameObject SpineGift;
    public GameObject AnimObject;
    public GameObject ButtonLimit;
    public GameObject panellimitOffer;
    public Text txtLimitCount;
    public GameObject InkBox;
    public Sprite[] inkBoxSprites;
    public Text txtGold;
    public bool bonus50Gold;
    public GameObject panelStory;
    void Start () {
        Instance = this;
        sliderInk.fillAmount = 1f;
        txtPercent.text = "100%";
        txtWidth.text = "00";
        hint = false;
        bonus50Gold = false;
        // The offer button hides if the offer was bought or its countdown already expired;
        // otherwise it shows and a countdown starts.
        if(PlayerPrefs.GetInt("buyLimitDone", 0) > 0)
        {
         //Hide
          ButtonLimit.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("showLimit", 0) > 0) //chưa buy nhưng over
        {
            //hide
            ButtonLimit.SetActive(false);

        }
        else
        {
            ButtonLimit.SetActive(true);
            // Both values are integers built as year*10000 + month*100 + day, so their difference
            // is the number of whole days left; it is then clamped to 0..2.
            int ngayConLai = PlayerPrefs.GetInt("dayLimitEnd") - (DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day);
            if (ngayConLai > 2) ngayConLai = 2;
            if (ngayConLai < 0) ngayConLai = 0;
            // Seconds until midnight plus the whole days left; for example, at 18:00:00 with one
            // day left, 86400 - 64800 + 86400 = 108000 s, or 30 hours.
            double countTimeBuyLimit = 24 * 60 * 60 - DateTime.Now.Hour * 3600 - DateTime.Now.Minute * 60 - DateTime.Now.Second + ngayConLai * 86400;

            ShowTimeCountDownLimit(countTimeBuyLimit);

        }
        SetSpriteInkBox();
    }
    public void SetSpriteInkBox()
    {
        // InkType values 0 to 6 pick the sprite with the same index, so inkBoxSprites needs an
        // entry for every type in use; any other value leaves the current sprite.
        switch (PlayerPrefs.GetInt("InkType",0))
        {
            case 0:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[0];
                break;
            case 1:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[1];
                break;
            case 2:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[2];
                break;
            case 3:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[3];
                break;
            case 4:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[4];
                break;
            case 5:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[5];
                break;
            case 6:
                InkBox.GetComponent<Image>().sprite = inkBoxSprites[6];
                break;
            default:
                break;
        }
    }
    private void Update()
    {
        // The gold text refreshes every frame only while a level is playing; outside play it keeps
        // its last value.
        if(GamePlayController.Instance.isPlaying == true)
        {
            txtGold.text = "" + PlayerPrefs.GetInt("Gold");
        }
    }

    /// <summary>
    /// Yields once and ends. StartCoroutine returns at the first yield, so callers are not delayed
    /// by it.
    /// </summary>
    IEnumerator EndFrame()
    {
        yield return new WaitForEndOfFrame();
       
    }
    public void ShowPanelWin()
    {
        // Each call loads the prefab and creates a new copy parented under this canvas.
        Instantiate(Resources.Load("PanelWin"), transform);
    }

    public void ShowPanelLost()
    {

        Instantiate(Resources.Load("PanelLost"), transform);
    }
    public void ShowPanelSelectLevel()
    {
        UISound.Instance.PlayOpen();
        StartCoroutine(EndFrame());
        PanelSelectLevel.SetActive(true);
        // The panel is reused rather than recreated, so its page position, scroll view and arrow
        // colours are reset each time it opens.
        PanelSelectLevel selectLevel = PanelSelectLevel.GetComponent<PanelSelectLevel>();
        selectLevel.SetPagePos();
        selectLevel.scrollRect.gameObject.SetActive(true);
        selectLevel.btnLeft.GetComponent<Image>().color = Color.white;
        selectLevel.btnRight.GetComponent<Image>().color = Color.white;
        GamePlayController.Instance.StopDraw();
        FBManagerEvent.Instance.PostGoToSeleclevel();
    }

    public void ShowPanelSelectChapter()
    {
        UISound.Instance.PlayOpen();
        StartCoroutine(EndFrame());
        // The first call instantiates the prefab, which Unity names with the "(Clone)" suffix;
        // later calls find that copy, reactivate it and refresh its chapters and images.
        if (transform.Find("PanelChapter(Clone)") == null)
        {
            Instantiate(Resources.Load("PanelChapter"), transform);
        }
        else
        {
            
            GameObject panelChapter = transform.Find("PanelChapter(Clone)").gameObject;
            panelChapter.SetActive(true);
            panelChapter.GetComponent<PanelChapter>().ShowChapter();
            panelChapter.GetComponent<PanelChapter>().LoadImage();
           
        }
       
        GamePlayController.Instance.StopDraw();
        
        // The saved chapter number defaults to 0 when nothing is stored.
        int chapter = PlayerPrefs.GetInt("ChapterNumber");
        AnimLoadImage(chapter);
    }
    public void ShowPanelShop()
    {
        UISound.Instance.PlayClick();
        panelShop.SetActive(true);
        panelShop.GetComponent<PanelShop>().GoldClick();
        UISound.Instance.PlayOpen();
        // SetParent keeps world scale by default, so local scale is forced back to 1 afterwards,
        // and moving it last draws it above the other panels.
        panelShop.transform.SetParent(transform);
        panelShop.GetComponent<RectTransform>().localScale = Vector3.one;
        panelShop.transform.SetAsLastSibling();
    }
    public void ShowPanelReward()
    {
        UISound.Instance.PlayClick();
        Instantiate(Resources.Load("PanelReward"), transform);
        GamePlayController.Instance.StopDraw();
        UISound.Instance.PlayOpen();
        FBManagerEvent.Instance.PostVideoRewardClick();
    }

    /// <summary>
    /// For a limit of 10 and a line length of 4, fill is 0.6, p is 60, _point is 40, and the star
    /// texts read 3.3 and 6.6. A line longer than the limit makes p negative, and the else branch
    /// then shows 0%.
    /// </summary>
    public void CaculatingInk(float lineLong,float lineLimit)
    {
        sliderInk.fillAmount = (lineLimit - lineLong) / lineLimit;
        p = Math.Round((lineLimit - lineLong) / lineLimit * 100, 0);
        _point = Math.Round(lineLong / lineLimit * 100, 2);
        if (_point > 100) _point = 100;
        if (p >= 0)
        {
            txtPercent.text = p + "%";
            txtWidth.text = Math.Round(lineLong, 2) + "/" + Math.Round(lineLimit, 2);
            // The star thresholds are shown at 33% and 66% of the limit.
            txtStar1.text = Math.Round((lineLimit * 0.33f), 2) + "";
            txtStar2.text = Math.Round((lineLimit * 0.66f), 2) + "";
            
        }
        else
        {
            txtPercent.text = "0%";
            txtWidth.text = "0/" + Math.Round(lineLimit, 2) + "";
            txtStar1.text = Math.Round((lineLimit * 0.33f), 2) + "";
            txtStar2.text = Math.Round((lineLimit * 0.66f), 2) + "";
        }

    }
    public void Back()
    {
        UISound.Instance.PlayClickBack();
        // Destroy takes effect at the end of the frame, so childCount stays constant during the
        // loop and every drawn child is visited.
        if (GamePlayController.Instance.Drawing.transform.childCount != 0)
        {
            for (int i = 0; i < GamePlayController.Instance.Drawing.transform.childCount; i++)
                Destroy(GamePlayController.Instance.Drawing.transform.GetChild(i).gameObject);
        }
        GamePlayController.Instance.isPlaying = false;
        GamePlayController.Instance.StopDraw();
        FadeEF.Instance.FadeOut();
        // The map teardown and panel switch are deferred to the coroutine, so the fade has started
        // before the scene changes.
        StartCoroutine(BackToSelectLevel());
        BGmusic.Instance.FadeSoundOff(
        BGmusic.Instance.audioBG[1], 1, 0, 0.5f);
        BGmusic.Instance.PlayMainMusic();
    }

    IEnumerator BackToSelectLevel()
    {
        // This half-second delay runs while the fade started in Back plays; only then are the map
        // destroyed and the level panel shown.
        yield return new WaitForSeconds(0.5f);
        ProcessInLevel.Instance.DestroyMap();
        ShowPanelSelectLevel();
        AnimObject.SetActive(true);
    }
    public void DisableButtonClick()
    {
        for (int i = 0; i < listButton.Length; i++)
        {
            // Turning off the Button component blocks clicks but leaves the graphic visible;
            // EnableButtonClick undoes this for the same list.
            listButton[i].GetComponent<Button>().enabled = false;
        }
    }
    public void EnableButtonClick()
    {
        for (int i = 0; i < listButton.Length; i++)
        {
            listButton[i].GetComponent<Button>().enabled = true;
        }

    }
    public void ShowAnimChapter()
    {
        animChapter.SetActive(true);
        // ToLevel and BackChapter are Animator bool parameters; HideAnimChapter clears both, so
        // either transition can fire again the next time.
        animChapter.GetComponent<Animator>().SetBool("ToLevel", true);
        animChapter.transform.SetAsLastSibling();

    }
    public void ShowAnimLevel()
    {
        animChapter.SetActive(true);
        animChapter.GetComponent<Animator>().SetBool("BackChapter", true);
        animChapter.transform.SetAsLastSibling();
    }
    public void AnimLoadImage(int chapter)
    {
        // The object is activated so its LoadImage can run, then the Wait coroutine deactivates it
        // at the end of the same frame.
        animChapter.SetActive(true);
        animChapter.GetComponent<AnimChapter>().LoadImage(chapter);
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        animChapter.SetActive(false);
    }
    public void HideAnimChapter()
    {
        animChapter.GetComponent<Animator>().SetBool("BackChapter", false);
        animChapter.GetComponent<Animator>().SetBool("ToLevel", false);
        animChapter.SetActive(false);
    }
    public void ReloadImageLevel(int chapter)
    {
        PanelSelectLevel.GetComponent<PanelSelectLevel>().ReloadAllImage(chapter);

    }
    /// <summary>
    /// Empty or non-numeric text leaves the limit as it is.
    /// </summary>
    public void SetLimitInk()
    {
        // Parsing uses the current culture's number format, and surrounding spaces are trimmed
        // first.
        if(float.TryParse(ink.text.Trim(), out float limit))
        {
            Debug.Log(ink.text);
            ProcessInLevel.Instance.limitInk =limit;
        }
    }
    /// <summary>
    /// A hint costs 200 gold. With less, drawing stops and the not-enough panel opens, with no gold
    /// taken.
    /// </summary>
    public void HintClick()
    {
        UISound.Instance.PlayClick();
        int gold = PlayerPrefs.GetInt("Gold");
        if (hint == false)
        {
            if (gold >= 200)
            {
                hint = true;
                OnOffHint();
                ShowHint();
                gold -= 200;
                PlayerPrefs.SetInt("Gold", gold);
                PlayerPrefs.Save();
            }
            else
            {
                GamePlayController.Instance.StopDraw();
                panelNotEnough.SetActive(true);
            }
            
        }

       
    }
    public void OnOffHint()
    {
        // While a hint is active, the hint button's image hides and the "off" image shows in its
        // place.
        if(hint == true)
        {
            //hien thi mo ta
            btnHint.GetComponent<Image>().enabled = false;
            imgOffHint.SetActive(true);

        }
        else
        {
            //tat mo ta
            btnHint.GetComponent<Image>().enabled = true;
            imgOffHint.SetActive(false);
        }
    }
    public void ShowHint()
    {
        // The guard avoids a call when no level object has set its instance.
        if(ProcessInLevel.Instance != null)
        {
            ProcessInLevel.Instance.ShowHint();
        }
        
    }
    /// <summary>
    /// Plays "gift_open" once on track 0 and shows the coming-soon text. Two seconds later,
    /// BackAnimGift restores the looping "gift" animation; each click starts its own timer.
    /// </summary>
    public void GiftClick()
    {
        UISound.Instance.PlayDeny();
        SpineGift.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "gift_open", false);
        txtComingSoon.SetActive(true);
        StartCoroutine(BackAnimGift());
    }

    IEnumerator BackAnimGift()
    {
        yield return new WaitForSeconds(2f);
        SpineGift.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "gift", true);
        txtComingSoon.SetActive(false);
    }
    public void LimitOfferClick()
    {
        UISound.Instance.PlayClick();
        panellimitOffer.SetActive(true);
        panellimitOffer.transform.SetAsLastSibling();
        UISound.Instance.PlayOpen();
        FBManagerEvent.Instance.PostClickLimitOffer();
    }
    
    //t(s)
    public void ShowTimeCountDownLimit(double countTime)
    {
        StartCoroutine(ShowTimeLimit(countTime));
    }

    /// <summary>
    /// Subtracts Time.deltaTime every frame and formats the rest as hours, minutes and seconds; for
    /// example, t = 3725.4 gives 1 h, 2 m, 5 s, shown as "01 : 02 : 05". The casts truncate toward
    /// zero, so a slightly negative t on the last frame still shows zeros.
    /// </summary>
    IEnumerator ShowTimeLimit(double countTime)
    {
        double t = countTime;
        bool done = false;
        while (!done)
        {
            t -= Time.deltaTime;
            long h = (long)(t / 3600);
            long m = (long)((t - h * 3600) / 60);
            long s = (long)(t - h * 3600 - m * 60);
            txtLimitCount.text = string.Format("{0:00}", h) + " : " + string.Format("{0:00}", m) + " : " + string.Format("{0:00}", s);

            if (t <= 0)
            {

                done = true;
                ButtonLimit.SetActive(false);
                panellimitOffer.SetActive(false);
                // Saving this flag makes Start hide the button on later launches.
                PlayerPrefs.SetInt("showLimit", 1);
                PlayerPrefs.Save();
            }
            yield return null;
        }
    }
    /// <summary>
    /// Adds 50 to the stored gold and saves it at once, clears the bonus flag and lets the player
    /// draw again.
    /// </summary>
    public void Bonus50Gold()
    {
        int gold = PlayerPrefs.GetInt("Gold");
        gold += 50;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.Save();
        bonus50Gold = false;
        GamePlayController.Instance.EnableDraw();
    }
}
