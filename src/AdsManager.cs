/*
 * Loads one interstitial and one rewarded ad through the Google Mobile Ads SDK at start, and loads
 * a fresh one after each interstitial shown and after each reward paid. An earned reward is
 * counted in PlayerPrefs and then paid to each open panel whose flag asks for it. The show and
 * ready methods need Start to have run first, since the ad objects are created there.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded video ads. A video that pays its reward counts in VideoWatchedNum and
/// pays whoever asked for it: the reward panel, the win panel's double gold, or the 50 gold of
/// the not-enough panel.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public string interstitialId;
    public string rewardedId;
    InterstitialAd interstitial;
    RewardedAd rewardedAd;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        MobileAds.Initialize(initStatus => { });
        RequestInterstitial();
        RequestRewardedVideo();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestRewardedVideo()
    {
        rewardedAd = new RewardedAd(rewardedId);
        // Each load makes a new RewardedAd object, so the handler is attached to every new one;
        // the reward callback is also what requests the next video.
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // A shown interstitial cannot be shown again, so the next one is requested at once for
            // the following call.
            RequestInterstitial();
        }
    }

    public bool IsVideoAdmobReady()
    {
        return rewardedAd.IsLoaded();
    }

    public void ShowVideoAds()
    {
        // Does nothing when no video is loaded; IsVideoAdmobReady lets callers check first.
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }

    void HandleUserEarnedReward(object sender, Reward args)
    {
        PlayerPrefs.SetInt(KeySave.VideoWatchedNum, PlayerPrefs.GetInt(KeySave.VideoWatchedNum, 0) + 1);
        PlayerPrefs.Save();

        if (PanelReward.Instance != null)
        {
            // At most one tier is paid per video, tried in order 1, 2, 3, and a tier whose
            // DoneReward key is already nonzero is skipped. For example, with done1 and done2 set
            // and reward 1 already taken, the 300 is paid.
            if (PanelReward.Instance.done1 && PlayerPrefs.GetInt(KeySave.DoneReward1, 0) == 0)
            {
                PanelReward.Instance.SetGoldReward100();
            }
            else if (PanelReward.Instance.done2 && PlayerPrefs.GetInt(KeySave.DoneReward2, 0) == 0)
            {
                PanelReward.Instance.SetGoldReward300();
            }
            else if (PanelReward.Instance.done3 && PlayerPrefs.GetInt(KeySave.DoneReward3, 0) == 0)
            {
                PanelReward.Instance.SetGoldReward500();
            }
        }
        // These two checks do not depend on the reward panel or on each other, so one video pays
        // every flag that is set.
        if (PanelWin.Instance != null && PanelWin.Instance.X2)
        {
            PanelWin.Instance.SetX2Gold();
        }
        if (UIController.Instance != null && UIController.Instance.bonus50Gold)
        {
            UIController.Instance.Bonus50Gold();
        }
        RequestRewardedVideo();
    }
}
