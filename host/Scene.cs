/*
 * Builds, in code, the object graph the game scripts expect at start: camera, event system, sound,
 * music, fade, ads and leaderboard objects, the gameplay controller with its drawing manager, the
 * main menu and shop, the gameplay canvas, level page and overlays, and the purchase buttons.
 * Panels the scripts load by path (chapter, win, lost, setting, rate, daily login, reward, lock
 * image, levels) are built as roots and registered with EngineLoop.AddResource. Small helpers
 * create named objects, components and placeholder sprites cached by name, and wire buttons and
 * event triggers to handler methods. Build resets the engine and the static fields, then
 * constructs; Load wakes the scene and runs its first frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the game's scene and its Resources prefabs hold, built in code: the objects and
/// components that the scripts' fields and look-ups need, with the names and child orders they
/// expect, buttons wired to their handlers, and blank placeholder art and sound with names.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One Sprite per name: every Art("star") returns the same object. The field is readonly, so
    /// ResetStatics leaves it and the cache outlives rebuilds.
    /// </summary>
    static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

    /// <summary>Forgets the last scene and builds a fresh one; LoadScene then wakes it.</summary>
    public static void Build()
    {
        // Engine reset first, then statics, then construction, so a rebuild starts from nothing
        // that a previous scene left.
        EngineLoop.Reset();
        ResetStatics();
        BuildScene();
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Load()
    {
        // Build must have run first; the first frame after loading is run here so start-up code
        // has run before the first command.
        EngineLoop.LoadScene();
        EngineLoop.RunFrame();
    }

    /// <summary>The game's static objects (Instance fields, the store) start empty, as in a new player.</summary>
    static void ResetStatics()
    {
        // Every type in the assembly that holds Scene, which includes the game scripts.
        foreach (Type t in typeof(Scene).Assembly.GetTypes())
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants and readonly fields are skipped (so the art cache stays); the rest are
                // cleared if their type derives from UnityEngine.Object, like a static Instance of
                // a script, or is defined in the same assembly as GameObject.
                if (!f.IsLiteral && !f.IsInitOnly && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly == typeof(GameObject).Assembly))
                {
                    // Null target because the field is static.
                    f.SetValue(null, null);
                }
            }
        }
    }

    #region Helpers

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        // worldPositionStays is false, so a local position set later is relative to the parent; a
        // null parent leaves a root.
        if (parent != null) g.transform.SetParent(parent, false);
        // Activity is set after parenting, so objects built inactive start hidden under their
        // parent.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        if (!art.TryGetValue(name, out Sprite s))
        {
            s = Sprite.Blank(name);
            art[name] = s;
        }
        return s;
    }

    static Sprite[] Arts(string prefix, int count)
    {
        Sprite[] list = new Sprite[count];
        // Names run prefix0 upwards: Arts("theme", 8) gives theme0 to theme7, and because of the
        // cache BG's "theme0" is the same sprite as BackGround[0].
        for (int i = 0; i < count; i++) list[i] = Art(prefix + i);
        return list;
    }

    static Image Img(string name, Transform parent, string sprite = null, bool active = true)
    {
        Image image = Add<Image>(name, parent, active);
        // No sprite name means an image without a sprite.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        // A button's image sprite is named after the button itself; Commands.Describe leaves such
        // images out of Show.
        g.AddComponent<Image>().sprite = Art(name);
        Button b = g.AddComponent<Button>();
        // Without a handler the button does nothing when clicked; the purchase buttons are built
        // that way here.
        if (onClick != null) b.onClick.AddPersistentListener(onClick);
        return b;
    }

    static InputField Field(string name, Transform parent)
    {
        GameObject g = Obj(name, parent);
        // Each input field sits on an object that also carries an Image.
        g.AddComponent<Image>();
        return g.AddComponent<InputField>();
    }

    static AudioSource Audio(GameObject g, AudioClip clip = null, bool loop = false)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        return source;
    }

    static SkeletonAnimation Spine(string name, Transform parent, string animation, bool loop, params (string name, float seconds)[] lengths)
    {
        SkeletonAnimation s = Add<SkeletonAnimation>(name, parent);
        s.AnimationName = animation;
        s.loop = loop;
        // Each pair records how long a named animation runs, e.g. ("gift", 1f) is one second.
        foreach ((string n, float seconds) in lengths) s.SetLength(n, seconds);
        return s;
    }

    /// <summary>The gift button with its Spine gift; returns the gift.</summary>
    static GameObject Gift(Transform parent, UnityAction onClick)
    {
        Button gift = Btn("btnGift", parent, onClick);
        // The gift animation is the button's child; BuildGamePlayUI gets the button back through
        // SpineGift.transform.parent.
        return Spine("SpineGift", gift.transform, "gift", true, ("gift", 1f), ("gift_open", 1f)).gameObject;
    }

    static SpriteRenderer Sprite2D(string name, Transform parent, string sprite, float x, float y, bool active = true)
    {
        SpriteRenderer r = Add<SpriteRenderer>(name, parent, active);
        r.sprite = Art(sprite);
        // Local position, in the parent's space.
        r.transform.localPosition = new Vector3(x, y, 0);
        return r;
    }

    static void Trigger(EventTrigger trigger, EventTriggerType type, UnityAction action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        // One entry per call, so a trigger can hold separate down and up handlers.
        entry.callback.AddPersistentListener(action);
        trigger.triggers.Add(entry);
    }

    #endregion

    static void BuildScene()
    {
        GameObject camera = Obj("Main Camera", null);
        // The MainCamera tag is how Camera.main finds this camera, which Commands.Drag uses to
        // turn world positions into screen points.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5f;
        camera.transform.position = new Vector3(0, 0, -10);
        EventSystem.current = Add<EventSystem>("EventSystem", null);

        UISound sound = Add<UISound>("UISound", null);
        // Four sources on one object, none with a clip of its own.
        sound.audioUI = new AudioSource[4];
        for (int i = 0; i < sound.audioUI.Length; i++) sound.audioUI[i] = Audio(sound.gameObject);
        sound.getStar1 = AudioClip.Blank("get_star1", 0.5f);
        sound.getStar2 = AudioClip.Blank("get_star2", 0.5f);
        sound.getStar3 = AudioClip.Blank("get_star3", 0.5f);
        sound.win = AudioClip.Blank("win", 2f);
        sound.lose = AudioClip.Blank("lose", 2f);
        sound.click = AudioClip.Blank("click", 0.2f);
        sound.clickBack = AudioClip.Blank("click_back", 0.2f);
        sound.buyInShop = AudioClip.Blank("buy_in_shop", 1f);
        sound.close = AudioClip.Blank("close", 0.3f);
        sound.deny = AudioClip.Blank("deny", 0.5f);
        sound.open = AudioClip.Blank("open", 0.3f);
        sound.unlock = AudioClip.Blank("unlock", 1f);

        BGmusic music = Add<BGmusic>("BGmusic", null);
        // Index 0 plays the menu music and index 1 chapter 1's, each a 90-second loop.
        music.audioBG = new[] { Audio(music.gameObject, AudioClip.Blank("menu_music", 90f), true), Audio(music.gameObject, AudioClip.Blank("chapter1_music", 90f), true) };

        FadeEF fade = Add<FadeEF>("FadeEF", null);
        // The fade image starts inactive and fully transparent black.
        fade.imgFade = Img("imgFade", fade.transform, null, false);
        fade.imgFade.color = new Color(0, 0, 0, 0);

        Add<FBManagerEvent>("FBManagerEvent", null);
        AdsManager ads = Add<AdsManager>("AdsManager", null);
        ads.interstitialId = "interstitial";
        ads.rewardedId = "rewarded_video";

        LeaderboardCustomAndroid leaderboard = Add<LeaderboardCustomAndroid>("LeaderboardCustomAndroid", null);
        leaderboard.lbs = new[]
        {
            new LeaderboardEntry { leaderboardID = "leaderboard_total_star", keyPrefs = KeySave.TotalStar },
            new LeaderboardEntry { leaderboardID = "leaderboard_total_level_unlocked", keyPrefs = "TotalLevelUnlocked" },
        };

        GamePlayController gameplay = Add<GamePlayController>("GamePlayController", null);
        DrawingManager drawing = Add<DrawingManager>("DrawManager", gameplay.transform);
        // Eight widths and seven colours, the same counts as the shop's Pens and Inks tabs in
        // BuildShop.
        drawing.penWidth = new[] { 0.1f, 0.12f, 0.14f, 0.16f, 0.18f, 0.2f, 0.22f, 0.25f };
        drawing.inkColor = new[] { Color.black, new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 0.6f, 0), new Color(1, 0.5f, 0), new Color(0.6f, 0, 0.8f), new Color(1, 0.4f, 0.7f) };
        drawing.lineMaterial = new Material { name = "line" };
        gameplay.DrawManager = drawing.gameObject;
        gameplay.Drawing = Obj("Drawing", gameplay.transform);
        gameplay.Bound0 = Add<BoxCollider2D>("Bound0", gameplay.transform).gameObject;
        gameplay.Bound1 = Add<BoxCollider2D>("Bound1", gameplay.transform).gameObject;
        gameplay.Bound0.layer = gameplay.Bound1.layer = LayerMask.NameToLayer("Wall");
        gameplay.BG = Sprite2D("BG", gameplay.transform, "theme0", 0, 0).gameObject;
        // Nine skins per ball, matching the Skins tab's nine items; eight themes match the Themes
        // tab.
        gameplay.Ball1Sprite = Arts("ball1_skin", 9);
        gameplay.Ball2Sprite = Arts("ball2_skin", 9);
        gameplay.StatusBall1 = new[] { Art("ball1_sad"), Art("ball1_happy") };
        gameplay.StatusBall2 = new[] { Art("ball2_sad"), Art("ball2_happy") };
        gameplay.BackGround = Arts("theme", 8);

        // A root that the menu also receives in BuildMainMenu.
        gameplay.CanvasBG = Img("CanvasBG", null, "menu_background").gameObject;
        MainMenuController menu = Add<MainMenuController>("CanvasMainMenu", null);
        gameplay.CanvasMainMenu = menu.gameObject;
        BuildMainMenu(menu, gameplay.CanvasBG, leaderboard);

        UIController ui = Add<UIController>("Canvas", null);
        // One shop object is shared by the main menu, UIController and IAPManager.
        ui.panelShop = menu.panelShop;
        BuildGamePlayUI(ui, gameplay);
        // The same level page goes to both the gameplay controller and the UI controller.
        gameplay.PanelSelectLevel = ui.PanelSelectLevel = BuildSelectLevel(ui.transform);
        BuildOverlays(ui);

        IAPManager iap = Add<IAPManager>("IAPManager", null);
        iap.panelShop = menu.panelShop;
        // Child 1 of the limit-offer panel is its Window, since BuildOverlays adds Background
        // first; BuildOverlays must therefore run before this.
        BuildShopButtons(iap, menu.panelShop.GetComponent<PanelShop>(), ui.panellimitOffer.transform.GetChild(1));

        // Each panel is a root registered under its resource path.
        BuildPanelChapter();
        BuildPanelWin();
        BuildPanelLost();
        BuildPanelSetting();
        BuildPanelRate();
        BuildPanelDailyLogin();
        BuildPanelReward();
        // Registered as a resource under "ImageLock".
        EngineLoop.AddResource("ImageLock", Img("ImageLock", null, "lock").gameObject);
        BuildLevel();
    }

    static void BuildMainMenu(MainMenuController menu, GameObject canvasBG, LeaderboardCustomAndroid leaderboard)
    {
        Transform t = menu.transform;
        menu.CanvasBG = canvasBG;
        // The menu's fields receive the objects built here; the buttons are reached only through
        // their handlers.
        menu.tapToStart = Img("tapToStart", t, "tap_to_start").gameObject;
        menu.txtGold = Txt("txtGold", t);
        Btn("btnPlay", t, menu.TapToPlay);
        Btn("btnSetting", t, menu.ShowPanelSetting);
        Btn("btnShop", t, menu.ShowPanelShop);
        Btn("btnRate", t, menu.ShowPanelRate);
        Btn("btnDailyLogin", t, menu.ShowPanelDailyLogin);
        Btn("btnVideo", t, menu.VideoClick);
        Btn("btnLeaderboard", t, leaderboard.OnShowLeaderBoard);
        Btn("btnSignOut", t, leaderboard.OnLogOut);
        menu.SpinGift = Gift(t, menu.GiftClick);
        menu.txtComingSoon = Txt("txtComingSoon", t, "Coming soon", false).gameObject;
        // The shop is a child of the menu, so it is hidden whenever the menu is.
        menu.panelShop = BuildShop(t);
    }

    static GameObject BuildShop(Transform parent)
    {
        // The shop starts inactive and carries an Animator.
        PanelShop shop = Add<PanelShop>("PanelShop", parent, false);
        shop.gameObject.AddComponent<Animator>();
        Transform t = shop.transform;
        string[] tabs = { "Gold", "Skins", "Pens", "Inks", "Themes" };
        string[] items = { "Gold", "Skin", "Pen", "Ink", "Theme" };
        // Items per tab in tab order: 6 gold packs, 9 skins, 8 pens, 7 inks, 8 themes.
        int[] counts = { 6, 9, 8, 7, 8 };
        UnityAction[] clicks = { shop.GoldClick, shop.SkinsClick, shop.PenClick, shop.InkClick, shop.ThemeClick };
        shop.btnClick = new GameObject[5];
        shop.ScrollList = new GameObject[5];
        shop.Content = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Tab buttons and their "on" highlights are built in the same order as the click
            // handlers, so btnClick[i] belongs to tab i.
            Btn("tab" + tabs[i], t, clicks[i]);
            shop.btnClick[i] = Img("on" + tabs[i], t, "tab_on").gameObject;
        }
        for (int i = 0; i < 5; i++)
        {
            // Items stand 360 apart: a position of k / (count - 1) centres item k.
            ScrollRect scroll = Add<ScrollRect>("Scroll" + tabs[i], t);
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(1000, 400);
            GameObject viewport = Obj("Viewport", scroll.transform);
            RectTransform content = (RectTransform)Obj("Content", viewport.transform).transform;
            // The content is one view wide plus 360 per further item: Skins, with 9 items, is 1000
            // + 360 × 8 = 3880 wide.
            content.sizeDelta = new Vector2(1000 + 360 * (counts[i] - 1), 400);
            scroll.content = content;
            // Commands.Scroll sets this bar's value, not the rect's position.
            scroll.horizontalScrollbar = Add<Scrollbar>("Scrollbar", scroll.transform);
            for (int k = 0; k < counts[i]; k++)
            {
                // Items are named like "Skin3" with sprite "skin3"; a pen or ink sprite is the
                // same cached object the daily login uses for its day-7 prizes.
                Image item = Img(items[i] + k, content, items[i].ToLower() + k);
                // Index 4 is Themes, whose items get no effect images or star animation.
                if (i != 4)
                {
                    Img("ef", item.transform, "ef");
                    Img("ef (1)", item.transform, "ef");
                    // The star animation starts inactive.
                    Add<SkeletonAnimation>("SpineStar", item.transform, false);
                }
            }
            shop.ScrollList[i] = scroll.gameObject;
            shop.Content[i] = content.gameObject;
        }
        shop.txtPrice = Txt("txtPrice", t);
        shop.imgGold = Img("imgGold", t, "gold").gameObject;
        // No handler here; BuildShopButtons gives this button to IAPManager.
        shop.btnBuy = Btn("btnBuy", t).gameObject;
        shop.spriteBtnGreen = Art("btn_green");
        shop.spriteBtnYellow = Art("btn_yellow");
        shop.spriteBtnRed = Art("btn_red");
        Btn("btnCloseShop", t, shop.Close);
        // The holder for the purchase buttons that BuildShopButtons adds.
        shop.objectBtn = Obj("objectBtn", t);
        shop.panelNotEnough = Img("PanelShopNotEnough", t, "not_enough", false).gameObject;
        Transform n = shop.panelNotEnough.transform;
        Txt("txtNotEnough", n, "Not enough gold");
        Btn("btnYes", n, shop.ClickYes);
        Btn("btnNo", n, shop.ClickNo);
        Btn("btnCloseNotEnough", n, shop.ClosePanelNotEnough);
        return shop.gameObject;
    }

    static void BuildShopButtons(IAPManager iap, PanelShop shop, Transform offerWindow)
    {
        // The purchase buttons live in the shop's objectBtn holder, so they show only while the
        // shop is active.
        Transform extras = shop.objectBtn.transform;
        iap.btnBuy = shop.btnBuy.GetComponent<Button>();
        // Only the restore button gets a handler here; the others are handed to IAPManager.
        iap.btnBuy1200 = Btn("btnBuy1200", extras);
        iap.btnBuy7000 = Btn("btnBuy7000", extras);
        iap.btnBuy15000 = Btn("btnBuy15000", extras);
        iap.btnBuy24000 = Btn("btnBuy24000", extras);
        iap.btnBuyRemoveAds = Btn("btnBuyRemoveAds", extras);
        Btn("btnRestore", extras, iap.RestorePurchases);
        // This one sits in the limit-offer window instead of the shop.
        iap.btnBuy10000Limit = Btn("btnBuy10000Limit", offerWindow);
    }

    static void BuildGamePlayUI(UIController ui, GamePlayController gameplay)
    {
        // The gameplay UI starts hidden.
        GameObject play = Obj("UIGamePlay", ui.transform, false);
        Transform t = play.transform;
        gameplay.UIGamePlay = play;
        ui.sliderInk = Img("sliderInk", t, "ink_bar");
        ui.InkBox = Img("InkBox", t, "ink_box0").gameObject;
        // Seven ink box sprites, one for each ink colour.
        ui.inkBoxSprites = Arts("ink_box", 7);
        ui.txtPercent = Txt("txtPercent", t);
        ui.txtWidth = Txt("txtWidth", t);
        ui.txtStar1 = Txt("txtStar1", t);
        ui.txtStar2 = Txt("txtStar2", t);
        ui.txtGold = Txt("txtGold", t);
        ui.ink = Field("InkField", t);
        // Confirming the ink field, as Commands.Type does, calls SetLimitInk with the typed text.
        ui.ink.onEndEdit.AddPersistentListener(ui.SetLimitInk);
        Button back = Btn("btnBack", t, ui.Back);
        Button restart = Btn("btnRestart", t, gameplay.Restart);
        Button hint = Btn("btnHint", t, ui.HintClick);
        ui.btnHint = hint.gameObject;
        ui.imgOffHint = Img("imgOffHint", t, "hint_off", false).gameObject;
        Button shop = Btn("btnShop", t, ui.ShowPanelShop);
        ui.SpineGift = Gift(t, ui.GiftClick);
        Button gift = ui.SpineGift.transform.parent.GetComponent<Button>();
        ui.txtComingSoon = Txt("txtComingSoon", t, "Coming soon", false).gameObject;
        Button pause = Btn("btnPause", t, gameplay.PauseGame);
        Button resume = Btn("btnResume", t, gameplay.UnPauseGame);
        // Order: back, restart, hint, shop, gift, pause, resume.
        ui.listButton = new[] { back, restart, hint, shop, gift, pause, resume };
    }

    static GameObject BuildSelectLevel(Transform parent)
    {
        // The page starts hidden.
        PanelSelectLevel page = Add<PanelSelectLevel>("PanelSelectLevel", parent, false);
        Transform t = page.transform;
        page.txtGold = Txt("txtGold", t);
        page.defaultSprite = Art("level_default");
        page.star = Art("star");
        page.hidenStar = Art("star_empty");
        page.borderLevel1 = Art("border");
        page.borderLevel2 = Art("border_current");
        page.scrollRect = Add<ScrollRect>("ScrollView", t);
        ((RectTransform)page.scrollRect.transform).sizeDelta = new Vector2(1070, 460);
        page.container = (RectTransform)Obj("Container", page.scrollRect.transform).transform;
        page.scrollRect.content = page.container;
        // A hundred tiles, Level1 to Level100, all calling LoadLevel; each has the children Text,
        // Star, Star (1), Star (2) and Border, in that order.
        for (int i = 1; i <= 100; i++)
        {
            Button tile = Btn("Level" + i, page.container, page.LoadLevel);
            // The tile's own button sprite is replaced by the page's default sprite.
            tile.GetComponent<Image>().sprite = page.defaultSprite;
            Txt("Text", tile.transform, "" + i).color = Color.black;
            Img("Star", tile.transform, "star_empty");
            Img("Star (1)", tile.transform, "star_empty");
            Img("Star (2)", tile.transform, "star_empty");
            Img("Border", tile.transform, "border");
        }
        page.btnLeft = Img("btnLeft", t, "arrow_left").gameObject;
        page.btnRight = Img("btnRight", t, "arrow_right").gameObject;
        // The arrows are images with event triggers, not buttons, so they are reached with "hold",
        // not "click"; both arrows share one pointer-up handler.
        EventTrigger left = page.btnLeft.AddComponent<EventTrigger>();
        Trigger(left, EventTriggerType.PointerDown, page.OnMouseDownLeft);
        Trigger(left, EventTriggerType.PointerUp, page.OnMouseup);
        EventTrigger right = page.btnRight.AddComponent<EventTrigger>();
        Trigger(right, EventTriggerType.PointerDown, page.OnMouseDownRight);
        Trigger(right, EventTriggerType.PointerUp, page.OnMouseup);
        Btn("btnBack", t, page.Back);
        Btn("btnReward", t, page.ShowPanelReward);
        Btn("btnShop", t, page.GoShop);
        return page.gameObject;
    }

    static void BuildOverlays(UIController ui)
    {
        Transform t = ui.transform;
        // Hidden until needed; carries an Animator.
        PanelNotEnough notEnough = Add<PanelNotEnough>("PanelNotEnough", t, false);
        notEnough.gameObject.AddComponent<Animator>();
        notEnough.txtGold = Txt("txtGold", notEnough.transform);
        Btn("btnGoShop", notEnough.transform, notEnough.GoShop);
        Btn("btnWatchVideo", notEnough.transform, notEnough.WatchVideo);
        Btn("btnCloseNotEnough", notEnough.transform, notEnough.Close);
        ui.panelNotEnough = notEnough.gameObject;

        ui.ButtonLimit = Btn("btnLimitOffer", t, ui.LimitOfferClick).gameObject;
        // The count text is a child of the limit-offer button.
        ui.txtLimitCount = Txt("txtLimitCount", ui.ButtonLimit.transform);
        PanelLimitOffer offer = Add<PanelLimitOffer>("PanelLimitOffer", t, false);
        Img("Background", offer.transform, "offer_background");
        // Built second, so it is child 1 of the offer panel.
        GameObject window = Img("Window", offer.transform, "offer_window").gameObject;
        window.AddComponent<Animator>();
        Txt("txtOffer", window.transform, "10000 gold + skin");
        Btn("btnCloseOffer", window.transform, offer.ClosePanelLimit);
        ui.panellimitOffer = offer.gameObject;

        PanelStory story = Add<PanelStory>("PanelStory", t, false);
        // The story animation is hidden inside a hidden panel; both chapters run four seconds.
        story.spineStory = Spine("SpineStory", story.transform, "chapter1", false, ("chapter1", 4f), ("chapter2", 4f));
        story.spineStory.gameObject.SetActive(false);
        story.spineStory.gameObject.AddComponent<Animator>();
        ui.panelStory = story.gameObject;

        AnimChapter anim = Add<AnimChapter>("AnimChapter", t, false);
        anim.gameObject.AddComponent<Animator>();
        anim.imgChapter = Img("imgChapter", anim.transform);
        // Five chapter sprites, one for each chapter button in BuildPanelChapter.
        anim.spriteChapter = new[] { Art("chapter1"), Art("chapter2"), Art("chapter3"), Art("chapter4"), Art("chapter5") };
        ui.animChapter = anim.gameObject;
        ui.AnimObject = Img("AnimObject", t, "clouds", false).gameObject;
    }

    static void BuildPanelChapter()
    {
        // Built active as a root and registered under "PanelChapter".
        PanelChapter panel = Add<PanelChapter>("PanelChapter", null);
        Transform t = panel.transform;
        panel.imageDefault = Art("chapter_default");
        panel.imgLock = Art("lock");
        panel.imgUnlock = Art("unlock");
        panel.txtGold = Txt("txtGold", t);
        panel.left = Img("left", t, "arrow_left").gameObject;
        panel.right = Img("right", t, "arrow_right").gameObject;
        panel.scroll = Obj("scroll", t);
        panel.Chapter = new GameObject[5];
        panel.CurrentLevel = new Image[5];
        panel.StarNum = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // Chapter1 to Chapter5, all calling LoadChapter.
            Transform c = Btn("Chapter" + (i + 1), panel.scroll.transform, panel.LoadChapter).transform;
            panel.CurrentLevel[i] = Img("imgCurrentLevel", c, "chapter_default");
            // Lock1 to Lock3 each hold a child "lock" image that starts with the unlock sprite.
            for (int k = 1; k <= 3; k++) Img("lock", Obj("Lock" + k, c).transform, "unlock");
            panel.StarNum[i] = Txt("txtStar", c);
            // The locked cover starts hidden.
            Img("imgLocked", c, "chapter_locked", false);
            panel.Chapter[i] = c.gameObject;
        }
        panel.txtComingSoon = Txt("txtComingSoon", t, "Coming soon", false).gameObject;
        Btn("btnBackHome", t, panel.BackHome);
        Btn("btnShop", t, panel.GoShop);
        Btn("btnReward", t, panel.Reward);
        EngineLoop.AddResource("PanelChapter", panel.gameObject);
    }

    static void BuildPanelWin()
    {
        PanelWin win = Add<PanelWin>("PanelWin", null);
        Transform t = win.transform;
        win.EF = Img("EF", t, "light").gameObject;
        win.ScreenShot = Img("ScreenShot", t, "screenshot_default");
        // All three stars start hidden.
        win.Star1 = Img("Star1", t, "star", false).gameObject;
        win.Star2 = Img("Star2", t, "star", false).gameObject;
        win.Star3 = Img("Star3", t, "star", false).gameObject;
        win.txtLevel = Txt("txtLevel", t, "", false);
        win.txtInkUse = Txt("txtInkUse", t, "", false);
        win.txtBonusGold = Txt("txtBonusGold", t);
        win.txtBn = Txt("txtBn", t);
        win.imgFill = Img("imgFill", t, "x2_done", false).gameObject;
        win.txtComingSoon = Txt("txtComingSoon", t, "Coming soon", false).gameObject;
        Button x2 = Btn("btnX2", t, win.ClickX2Gold);
        // The video animation is a child of the x2 button.
        win.SpineVideo = Spine("SpineVideo", x2.transform, "idle", true, ("idle", 1f), ("play", 1f)).gameObject;
        win.txtTop1Name = Txt("txtTop1Name", t); win.txtTop1Ink = Txt("txtTop1Ink", t);
        win.txtTop2Name = Txt("txtTop2Name", t); win.txtTop2Ink = Txt("txtTop2Ink", t);
        win.txtTop3Name = Txt("txtTop3Name", t); win.txtTop3Ink = Txt("txtTop3Ink", t);
        win.txtCurrentUser = Txt("txtCurrentUser", t);
        win.txtUserTop = Txt("txtUserTop", t);
        win.txtUserInk = Txt("txtUserInk", t);
        win.btnShare = Btn("btnShare", t, win.Share).gameObject;
        win.btnRetry = Btn("btnRetry", t, win.Retry).gameObject;
        win.btnNext = Btn("btnNext", t, win.Next).gameObject;
        // The name entry panel starts hidden, with its field and two buttons inside.
        win.panelName = Img("panelName", t, "panel_name", false).gameObject;
        win.inputName = Field("inputName", win.panelName.transform);
        Btn("btnRandomName", win.panelName.transform, win.RandomUserName);
        Btn("btnPostName", win.panelName.transform, win.PostUserName);
        EngineLoop.AddResource("PanelWin", win.gameObject);
    }

    static void BuildPanelLost()
    {
        PanelLost lost = Add<PanelLost>("PanelLost", null);
        Transform t = lost.transform;
        lost.EF = Img("EF", t, "light").gameObject;
        lost.ScreenShot = Img("ScreenShot", t, "screenshot_default");
        lost.H = Img("H", t, "broken_heart").gameObject;
        lost.H.AddComponent<Animator>();
        lost.txtLevel = Txt("txtLevel", t, "", false);
        Btn("btnRetry", t, lost.Retry);
        Btn("btnBack", t, lost.Back);
        Btn("btnShop", t, lost.GoShop);
        EngineLoop.AddResource("PanelLost", lost.gameObject);
    }

    static void BuildPanelSetting()
    {
        PanelSetting setting = Add<PanelSetting>("PanelSetting", null);
        setting.gameObject.AddComponent<Animator>();
        Transform t = setting.transform;
        setting.version = "1.0";
        setting.inputName = Field("inputName", t);
        Btn("btnChangeName", t, setting.ClickChangeName);
        Btn("btnSetting", t, setting.ClickSetting);
        Btn("btnInfo", t, setting.ClickInfo);
        Btn("btnAbout", t, setting.ClickAbout);
        Btn("btnUpdate", t, setting.ClickUpdate);
        Btn("btnRemoveAds", t, setting.BuyRemoveAds);
        Btn("btnCloseSettingPanel", t, setting.Close);

        // The Setting, Info, About, panelUpdate and panelChange sub-panels start hidden, each with
        // its own version text where it has one.
        setting.Setting = Obj("Setting", t, false);
        setting.txtV1 = Txt("txtVersion", setting.Setting.transform);
        Btn("btnSound", setting.Setting.transform, setting.ClickSound);
        Btn("btnMusic", setting.Setting.transform, setting.ClickMusic);
        Btn("btnCloseSetting", setting.Setting.transform, setting.CloseSetting);

        setting.Info = Obj("Info", t, false);
        Transform info = setting.Info.transform;
        setting.txtV2 = Txt("txtVersion", info);
        setting.txtStarNum = Txt("txtStarNum", info);
        setting.txtSkinNum = Txt("txtSkinNum", info);
        setting.txtVideoNum = Txt("txtVideoNum", info);
        setting.txtPenNum = Txt("txtPenNum", info);
        setting.txtInkNum = Txt("txtInkNum", info);
        setting.txtChapterNum = Txt("txtChapterNum", info);
        Btn("btnCloseInfo", info, setting.CloseInfo);

        setting.About = Obj("About", t, false);
        setting.txtV3 = Txt("txtVersion", setting.About.transform);
        Btn("btnCloseAbout", setting.About.transform, setting.CloseAbout);

        setting.panelUpdate = Obj("panelUpdate", t, false);
        setting.txtV4 = Txt("txtVersion", setting.panelUpdate.transform);
        Btn("btnUpdateApp", setting.panelUpdate.transform, setting.ClickUpdateApp);
        Btn("btnCloseUpdate", setting.panelUpdate.transform, setting.CloseUpdate);

        setting.panelChange = Obj("panelChange", t, false);
        setting.panelChange.AddComponent<Animator>();
        setting.inputChangeName = Field("inputChangeName", setting.panelChange.transform);
        Btn("btnOkChangeName", setting.panelChange.transform, setting.ChangeName);
        Btn("btnCloseChangeName", setting.panelChange.transform, setting.CloseChangeName);
        EngineLoop.AddResource("PanelSetting", setting.gameObject);
    }

    static void BuildPanelRate()
    {
        // The component type is panelRate, registered under "PanelRate".
        panelRate rate = Add<panelRate>("PanelRate", null);
        rate.gameObject.AddComponent<Animator>();
        Btn("btnRateStore", rate.transform, rate.Rate);
        Btn("btnCloseRate", rate.transform, rate.Close);
        EngineLoop.AddResource("PanelRate", rate.gameObject);
    }

    static void BuildPanelDailyLogin()
    {
        PanelDailyLogin daily = Add<PanelDailyLogin>("PanelDailyLogin", null);
        daily.gameObject.AddComponent<Animator>();
        Transform t = daily.transform;
        daily.btnDay = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Seven day buttons, btnDay1 to btnDay7, all calling GetCoinDaily; the today and done
            // marks start hidden.
            Transform day = Btn("btnDay" + (i + 1), t, daily.GetCoinDaily).transform;
            Img("imgNotToday", day, "day_not_today");
            Txt("txtDay", day, "Day " + (i + 1));
            Txt("txtGold", day);
            Img("imgGold", day, "gold");
            Img("imgPrize", day, "gold_pack");
            Img("imgToday", day, "day_today", false);
            Img("imgDone", day, "day_done", false);
            daily.btnDay[i] = day.gameObject;
        }
        // The day-7 prize sprites are the cached ones also used by the shop's theme, pen and ink
        // items and by the gameplay backgrounds.
        daily.Sprite7_1 = Art("theme5");
        daily.Sprite7_2 = Art("pen7");
        daily.Sprite7_3 = Art("theme2");
        daily.Sprite7_4 = Art("ink5");
        daily.Sprite7Default = Art("gold_pack");
        // The prize panel starts hidden.
        daily.PanelGet = Obj("PanelGet", t, false);
        daily.Ef = Img("Ef", daily.PanelGet.transform, "light").gameObject;
        daily.ImgGet = Img("ImgGet", daily.PanelGet.transform, "gold_pack");
        daily.txtNumGet = Txt("txtNumGet", daily.PanelGet.transform);
        Btn("btnClaim", daily.PanelGet.transform, daily.ClosePanelGet);
        Btn("btnCloseDaily", t, daily.Close);
        EngineLoop.AddResource("PanelDailyLogin", daily.gameObject);
    }

    static void BuildPanelReward()
    {
        PanelReward reward = Add<PanelReward>("PanelReward", null);
        reward.gameObject.AddComponent<Animator>();
        Transform t = reward.transform;
        // Each reward text sits inside its video button; the done marks start hidden.
        reward.txtBtn1 = Txt("txtBtn1", Btn("btnVideo100", t, reward.Video100Click).transform, "+100");
        reward.imgDone1 = Img("imgDone1", t, "done", false).gameObject;
        reward.txtBtn2 = Txt("txtBtn2", Btn("btnVideo300", t, reward.Video300Click).transform, "+300");
        reward.imgDone2 = Img("imgDone2", t, "done", false).gameObject;
        reward.txtBtn3 = Txt("txtBtn3", Btn("btnVideo500", t, reward.Video500Click).transform, "+500");
        reward.imgDone3 = Img("imgDone3", t, "done", false).gameObject;
        reward.PanelGet = Obj("PanelGet", t, false);
        reward.txtGet = Txt("txtGet", reward.PanelGet.transform);
        Btn("btnClaim", reward.PanelGet.transform, reward.ClosePanelGet);
        Btn("btnCloseReward", t, reward.Close);
        EngineLoop.AddResource("PanelReward", reward.gameObject);
    }

    /// <summary>One placeholder level that serves every level of chapter 1.</summary>
    static void BuildLevel()
    {
        // Ink limit 10 and top-three threshold 50 for every level that uses this object.
        ProcessInLevel level = Add<ProcessInLevel>("GameObjectC1", null);
        Transform t = level.transform;
        level.limitInk = 10f;
        level.top3 = 50f;
        level.ball1 = Ball("Ball1", t, -3, 2, out level.face1);
        level.ball2 = Ball("Ball2", t, 3, 2, out level.face2);

        HeartCollision heart = Add<HeartCollision>("Heart", t);
        heart.transform.localPosition = new Vector3(0, -2, 0);
        // The heart's collider is a trigger, so "touch Ball1 Heart" sends OnTriggerStay2D rather
        // than a collision.
        heart.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        heart.heart1 = Sprite2D("heart1", heart.transform, "heart_left", -0.3f, 0).gameObject;
        heart.heart2 = Sprite2D("heart2", heart.transform, "heart_right", 0.3f, 0).gameObject;
        // Three heart animators, all starting hidden.
        heart.SpineHeartLeft = Add<SkeletonAnimator>("SpineHeartLeft", heart.transform, false);
        heart.SpineHeartRight = Add<SkeletonAnimator>("SpineHeartRight", heart.transform, false);
        heart.SpineHeartFull = Add<SkeletonAnimator>("SpineHeartFull", heart.transform, false);

        GateControl gates = Add<GateControl>("Gates", t);
        gates.gateColor = GateControl.GateColor.Blue;
        gates.addForceRight = true;
        gates.gate1 = Sprite2D("Gate1", gates.transform, "gate", -6, 0).gameObject;
        // Only gate 1 has a Gate1 script and a collider; gate 2 has just a sprite and an Animator.
        gates.gate1.AddComponent<Gate1>();
        gates.gate1.AddComponent<BoxCollider2D>();
        gates.gate1.AddComponent<Animator>();
        gates.gate2 = Sprite2D("Gate2", gates.transform, "gate", 6, 0).gameObject;
        gates.gate2.AddComponent<Animator>();

        loxo spring = Sprite2D("Spring", t, "spring", 0, -4).gameObject.AddComponent<loxo>();
        spring.gameObject.AddComponent<BoxCollider2D>();
        // The joint and the loxo script both get distance 2.13.
        spring.gameObject.AddComponent<SpringJoint2D>().distance = 2.13f;
        spring.distance = 2.13f;
        spring.frequency = 2f;
        spring.lx = Sprite2D("lx", spring.transform, "spring_coil", 0, 0).gameObject;
        // The coil's Animator starts disabled.
        spring.lx.AddComponent<Animator>().enabled = false;

        GameObject block = Sprite2D("Block", t, "block", 0, 3).gameObject;
        // A 2 × 1 collider; the block can be dragged and carries a LineBorder.
        block.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        LineBorder border = block.AddComponent<LineBorder>();
        border.myGameObject = block;
        border.Border = new Material { name = "border" };
        block.AddComponent<DraggableTransform>();

        // The hint starts hidden and the tutorial shown.
        level.hint = Sprite2D("Hint", t, "hint", 0, 0, false).gameObject;
        level.tutorial = Sprite2D("Tutorial", t, "tutorial", 0, 0).gameObject;
        // The same object is registered under all hundred paths, Chapter1/GameObjectC1LV1 to
        // LV100, so every chapter 1 level loads this one layout.
        for (int i = 1; i <= 100; i++) EngineLoop.AddResource("Chapter1/GameObjectC1LV" + i, level.gameObject);
    }

    static GameObject Ball(string tag, Transform parent, float x, float y, out SpriteRenderer face)
    {
        // "Ball1" gets the sprite "ball1_skin0", the cached sprite that is also Ball1Sprite[0].
        GameObject ball = Sprite2D(tag, parent, tag.ToLower() + "_skin0", x, y).gameObject;
        // Name and tag are the same, so the ball can be found by either.
        ball.tag = tag;
        ball.AddComponent<CircleCollider2D>();
        ball.AddComponent<Rigidbody2D>();
        // The face is a child sprite, e.g. "ball1_face", handed back through face.
        face = Sprite2D("Face", ball.transform, tag.ToLower() + "_face", 0, 0);
        return ball;
    }
}
