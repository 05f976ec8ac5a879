/*
 * Starts the Facebook SDK when the object wakes, or only reports the app as activated if the SDK
 * is already started, and publishes itself as Instance. Each public Post method sends one named
 * app event. The event carries level, chapter and star numbers where the method has them, and no
 * parameters otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Analytics: each Post method logs one app event through the Facebook SDK.
/// </summary>
public class FBManagerEvent : MonoBehaviour
{
    public static FBManagerEvent Instance;

    void Awake()
    {
        Instance = this;
        if (!FB.IsInitialized)
        {
            // ActivateApp is passed as the init callback, so activation runs only after
            // initialization completes.
            FB.Init(FB.ActivateApp);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    void LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        // The null second argument means the event carries no value to sum.
        FB.LogAppEvent(eventName, null, parameters);
    }

    public void PostPassLevel(int level, int chapter, int star)
    {
        LogEvent("pass_level", new Dictionary<string, object> { { "level", level }, { "chapter", chapter }, { "star", star } });
    }

    public void PostUnlockChapter(int chapter)
    {
        LogEvent("unlock_chapter", new Dictionary<string, object> { { "chapter", chapter } });
    }

    public void PostGoToSeleclevel()
    {
        LogEvent("go_to_select_level", null);
    }

    public void PostSettingClick()
    {
        LogEvent("setting_click", null);
    }

    public void PostDailyLoginClick()
    {
        LogEvent("daily_login_click", null);
    }

    public void PostVideoRewardClick()
    {
        LogEvent("video_reward_click", null);
    }

    public void PostShopSkinClick()
    {
        LogEvent("shop_skin_click", null);
    }

    public void PostShopPenClick()
    {
        LogEvent("shop_pen_click", null);
    }

    public void PostShopInkClick()
    {
        LogEvent("shop_ink_click", null);
    }

    public void PostShopThemeClick()
    {
        LogEvent("shop_theme_click", null);
    }

    public void PostClickLimitOffer()
    {
        LogEvent("click_limit_offer", null);
    }
}
