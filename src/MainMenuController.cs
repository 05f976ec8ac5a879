/*
 * Drives the main menu: it shows the saved gold, blinks the tap-to-start prompt, opens the
 * setting, shop, rate, daily login and reward panels, and hands off to gameplay. Panels loaded
 * from Resources are instantiated as children of this object, while the shop is an existing object
 * that is only activated. TapToPlay takes one of two routes: on the first play it fades out and
 * opens chapter selection, otherwise it hides the menu and has GamePlayController build the level
 * at once.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public GameObject tapToStart;
    public Text txtGold;
    public GameObject panelShop;
    public GameObject SpinGift, txtComingSoon,CanvasBG;
    // Start is called before the first frame update
    void Start()
    {
        UpdateGold();
        StartCoroutine(EffectTapToStart());
        BGmusic.Instance.PlayMainMusic();
        // An unset DailyDone counts as not claimed, so the daily login panel opens by itself on
        // entry.
        if (PlayerPrefs.GetInt(KeySave.DailyDone, 0) == 0)
        {
            AutoShowPanelDailyLogin();
        }
    }

    public void TaptoStartEF()
    {
        StartCoroutine(EffectTapToStart());
    }

    /// <summary>
    /// Each cycle hides the prompt after 0.4 s, shows it after another 0.4 s, then starts a fresh
    /// copy of itself, so the blink continues while this object stays active.
    /// </summary>
    IEnumerator EffectTapToStart()
    {
        yield return new WaitForSeconds(0.4f);
        tapToStart.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

        yield return new WaitForSeconds(0.4f);
        tapToStart.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        StartCoroutine(EffectTapToStart());
    }
    // Update is called once per frame
    void Update()
    {
        // Gold is reread from PlayerPrefs every frame, so a value saved by any panel shows up
        // without a callback.
        UpdateGold();
    }

    public void UpdateGold()
    {
        int gold = PlayerPrefs.GetInt(KeySave.Gold, 0);
        txtGold.text = "" + gold;
    }

    /// <summary>
    /// Hàm click nút Setting bên trái màn hình
    /// </summary>
    public void ShowPanelSetting()
    {
        UISound.Instance.PlayClick();
        Instantiate(Resources.Load<GameObject>("PanelSetting"), transform);
        UISound.Instance.PlayOpen();

        FBManagerEvent.Instance.PostSettingClick();
    }

    /// <summary>
    /// Hàm click nút Shop bên trái màn hình
    /// </summary>
    public void ShowPanelShop()
    {
        UISound.Instance.PlayClick();
        panelShop.SetActive(true);
        UISound.Instance.PlayOpen();
    }

    /// <summary>
    /// Hàm click nút Rate bên trái màn hình
    /// </summary>
    public void ShowPanelRate()
    {
        UISound.Instance.PlayClick();
        Instantiate(Resources.Load<GameObject>("PanelRate"),transform);
        UISound.Instance.PlayOpen();
    }

    /// <summary>
    /// Hàm click nút Daily login bên trái màn hình
    /// </summary>
    public void ShowPanelDailyLogin()
    {
        UISound.Instance.PlayClick();
        Instantiate(Resources.Load<GameObject>("PanelDailyLogin"),transform);
        UISound.Instance.PlayOpen();

        FBManagerEvent.Instance.PostDailyLoginClick();
    }

    /// <summary>
    /// Opens the same panel as ShowPanelDailyLogin but without the click sound or the analytics
    /// event, for the automatic opening in Start.
    /// </summary>
    public void AutoShowPanelDailyLogin()
    {
        Instantiate(Resources.Load<GameObject>("PanelDailyLogin"), transform);
        UISound.Instance.PlayOpen();
    }

    /// <summary>
    /// Hàm click nút Gift bên trái phải màn hình
    /// </summary>
    public void ShowPanelReward()
    {
        UISound.Instance.PlayClick();
        Instantiate(Resources.Load<GameObject>("PanelReward"),transform);
        UISound.Instance.PlayOpen();
    }

    /// <summary>
    /// Hàm click nút Play ( Start game)
    /// </summary>
    public void TapToPlay()
    {
        UISound.Instance.PlayClick();
        if (GamePlayController.Instance.firstPlayTab)
        {
            // GoChapter waits 0.5 s after the fade starts before it hides the menu and background
            // and shows chapter selection.
            FadeEF.Instance.FadeOut();
            StartCoroutine(GoChapter());            
        }
        else
        {
            // Skips chapter selection: the music fade starts, the menu and its background canvas
            // are hidden and showMainMenu is cleared before the level is built.
            BGmusic.Instance.FadeSoundOff(BGmusic.Instance.audioBG[0], 1, 0, 0.5f);
            gameObject.SetActive(false);
            CanvasBG.SetActive(false);
            GamePlayController.Instance.showMainMenu = false;
            GamePlayController.Instance.InstantiateLevel();
        }

    }

    IEnumerator GoChapter()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        CanvasBG.SetActive(false);
        GamePlayController.Instance.showMainMenu = false;
        UIController.Instance.ShowPanelSelectChapter();

        UIController.Instance.AnimObject.SetActive(true);
        UIController.Instance.AnimObject.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The gift button only plays the open animation and shows a coming-soon label; BackAnimGift
    /// restores the looping "gift" animation and hides the label after 2 s.
    /// </summary>
    public void GiftClick()
    {
        UISound.Instance.PlayDeny();
        SpinGift.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0,"gift_open",false);
        txtComingSoon.SetActive(true);
        StartCoroutine(BackAnimGift());
    }

    IEnumerator BackAnimGift()
    {
        yield return new WaitForSeconds(2f);
        SpinGift.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "gift", true);
        txtComingSoon.SetActive(false);
    }

    public void VideoClick()
    {
        UISound.Instance.PlayClick();
        ShowPanelReward();
        FBManagerEvent.Instance.PostVideoRewardClick();
    }
}
