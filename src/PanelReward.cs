/*
 * Offers three rewarded-video gold bonuses of 100, 300 and 500, each tracked by its own DoneReward
 * flag in PlayerPrefs. A Video click handler requests an ad. The matching SetGoldReward method
 * adds the gold, saves the done flag, shows its done image and opens the PanelGet popup. The
 * static Instance keeps the first panel and destroys any later copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelReward : MonoBehaviour {
    public GameObject PanelGet;
    public Text txtBtn1;
    public Text txtBtn2;
    public Text txtBtn3;
    public GameObject imgDone1;
    public GameObject imgDone2;
    public GameObject imgDone3;
    /// <summary>
    /// Set true once this panel has granted the matching reward, which blocks that button for the
    /// rest of the panel's life.
    /// </summary>
    public bool click1;
    public bool click2;
    public bool click3;
    /// <summary>
    /// True when PlayerPrefs records the reward as claimed, or while an ad requested from that
    /// button is pending. SetGoldReward resets it to false because the click flag then blocks the
    /// button.
    /// </summary>
    public bool done1;
    public bool done2;
    public bool done3;
    public Text txtGet;

    public static PanelReward Instance;
    // Use this for initialization
    void Start()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
        click1 = false;
        click2 = false;
        click3 = false;
        
        // Each video reward can be claimed once a day, as recorded by its DoneReward flag, which
        // the first start of a new day clears.
        if (PlayerPrefs.GetInt("DoneReward1", 0) == 0)
        {
            done1 = false;
        }
        else
        {
            done1 = true;
            imgDone1.SetActive(true);
        }
        if (PlayerPrefs.GetInt("DoneReward2", 0) == 0)
        {
            done2 = false;
        }
        else
        {
            done2 = true;
            imgDone2.SetActive(true);
        }
        if (PlayerPrefs.GetInt("DoneReward3", 0) == 0)
        {
            done3 = false;
        }
        else
        {
            done3 = true;
            imgDone3.SetActive(true);
        }
    }

    public void Close()
    {
        UISound.Instance.PlayClose();
        GetComponent<Animator>().SetBool("ClosePanelReward", true);
        StartCoroutine(ClosePanelReward());
    }

    IEnumerator ClosePanelReward()
    {
        yield return new WaitForSeconds(.35f);
        Destroy(gameObject);
    }

    public void Video100Click()
    {
        UISound.Instance.PlayClick();
        // The ad is requested even when not ready, but done1 is set only when it was ready; after
        // a ready ad, further taps are ignored until SetGoldReward100 runs.
        if (!click1 && !done1) { 
            //xem video admob
            if (AdsManager.Instance.IsVideoAdmobReady())
            {
                done1 = true;
            }
            AdsManager.Instance.ShowVideoAds();
        }
    }

    public void Video300Click()
    {
        UISound.Instance.PlayClick();
        if (!click2 && !done2) { 
            //xem video admob
            if (AdsManager.Instance.IsVideoAdmobReady())
            {
                done2 = true;
            }
            AdsManager.Instance.ShowVideoAds();
        }
    }

    public void Video500Click()
    {
        UISound.Instance.PlayClick();
        if (!click3 && !done3) { 
            //xem video admob
            if (AdsManager.Instance.IsVideoAdmobReady())
            {
                done3 = true;
            }
            AdsManager.Instance.ShowVideoAds();
        }
    }
    /// <summary>
    /// Gold and the done flag are written together and saved at once, so after a restart the reward
    /// still shows as claimed.
    /// </summary>
    public void SetGoldReward100()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        gold += 100;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("DoneReward1", 1);
        PlayerPrefs.Save();
        imgDone1.SetActive(true);
        done1 = false;
        click1 = true;
        txtGet.text = "+100";
        PanelGet.SetActive(true);
    }
    public void SetGoldReward300()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        gold += 300;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("DoneReward2", 1);
        PlayerPrefs.Save();
        imgDone2.SetActive(true);
        done2 = false;
        click2 = true;
        txtGet.text = "+300";
        PanelGet.SetActive(true);
    }
    public void SetGoldReward500()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        gold += 500;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.SetInt("DoneReward3", 1);
        PlayerPrefs.Save();
        imgDone3.SetActive(true);
        done3 = false;
        click3 = true;
        txtGet.text = "+500";
        PanelGet.SetActive(true);
    }
    public void ClosePanelGet()
    {
        UISound.Instance.PlayClick();
        PanelGet.SetActive(false);
    }
}
