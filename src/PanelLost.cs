/*
 * Shows the level-lost screen over a captured gameplay sprite and lets the player retry, go back
 * to level selection or open the shop. Start schedules a staggered reveal through two coroutines.
 * Each of the three actions first runs ShowAdsAfterState, which after level 7 may show an
 * interstitial at most once per 90-second slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelLost : MonoBehaviour {
    public Image ScreenShot;
    public GameObject EF, H;
    public Text txtLevel;
    // Use this for initialization
    void Start () {
        if (GamePlayController.Instance.sprite != null)
        {
            ScreenShot.sprite = GamePlayController.Instance.sprite;
        }
        StartCoroutine(SetOrder());
        int levelNumber = PlayerPrefs.GetInt("LoadLevelNumber");
        StartCoroutine(ShowTxtLevel(levelNumber));
        UISound.Instance.PlayLose();
    }
    IEnumerator SetOrder()
    {
        yield return new WaitForSeconds(0.5f);
        // Half a second in, the screenshot moves to sibling index 9, which changes its drawing
        // order among the panel's children; the Fall animation starts one second after that.
        ScreenShot.transform.SetSiblingIndex(9);
        yield return new WaitForSeconds(1f);
        H.GetComponent<Animator>().SetBool("Fall", true);
    }
    IEnumerator ShowTxtLevel(int level)
    {
        yield return new WaitForSeconds(1f);
        txtLevel.gameObject.SetActive(true);
        txtLevel.text = "Level " + level;
    }
    // Update is called once per frame
    void Update () {
        EF.transform.Rotate(new Vector3(0, 0, Time.deltaTime * -10));
    }
    public void Retry()
    {
        UISound.Instance.PlayClick();
        ShowAdsAfterState();
        GamePlayController.Instance.InstantiateLevel();
        Destroy(gameObject);
    }
    public void Back()
    {
        UISound.Instance.PlayClickBack();
        ShowAdsAfterState();
        // Destroy takes effect at the end of the frame, so childCount stays constant during the
        // loop and every child of Drawing is removed.
        if (GamePlayController.Instance.Drawing.transform.childCount>0)
        {
            for (int i = 0; i < GamePlayController.Instance.Drawing.transform.childCount; i++)
            {
                Destroy(GamePlayController.Instance.Drawing.transform.GetChild(i).gameObject);
            }
        }
        // The panel destroys itself only when the selection UI exists to show.
        if (UIController.Instance != null)
        {
            UIController.Instance.ShowPanelSelectLevel();
            Destroy(gameObject);
        }
    }
    public void GoShop()
    {
        UISound.Instance.PlayClick();
        ShowAdsAfterState();
        UIController.Instance.ShowPanelShop();
    }
    public void ShowAdsAfterState()
    {
        int level = PlayerPrefs.GetInt("LoadLevelNumber", 1);
        if (level > 7)
        {
            int adsTime = PlayerPrefs.GetInt("AdsTime", 0);
            // AdsTime stores the index of the next 90-second slot. At 200 seconds with AdsTime 2,
            // 200 is at least 180, so resTime becomes 3 and the next ad is allowed from 270
            // seconds of real time since launch.
            int resTime = (int)(Time.realtimeSinceStartup / 90) + 1;
            if (Time.realtimeSinceStartup >= adsTime * 90)
            {
                if (resTime >= adsTime)
                {
                    PlayerPrefs.SetInt("AdsTime", resTime);
                    PlayerPrefs.Save();
                }

                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    AdsManager.Instance.ShowInterstitial();
                }
                    

            }
        }
    }
}
