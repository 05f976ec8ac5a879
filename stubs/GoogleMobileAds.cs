// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial and a rewarded video that
// load at once; showing one prints it, and a rewarded video that is shown pays its reward, as a
// viewer who watched it to the end. Not an ad service; written from the game's calls.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public static class MobileAds
    {
        public static void Initialize(Action<bool> initCompleteAction) { initCompleteAction?.Invoke(true); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ads: interstitial " + adUnitId + " shown");
        }
    }

    public class RewardedAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ads: rewarded video " + adUnitId + " shown");
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
