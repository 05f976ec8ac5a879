/*
 * Sells in-game gold packs for real money through Unity IAP and lets players spend stored gold on
 * skins, pens, inks and themes. Start registers every product id as a consumable, keeps the store
 * controller in static fields, and wires the shop buttons. Real-money requests go through
 * BuyProductID, and the store answers asynchronously in ProcessPurchase, which grants gold via
 * BuyComlete and AddGold. Gold purchases with in-game currency run through SetSkins, SetPens,
 * SetInks and SetThemes. These read the "Gold" PlayerPrefs key, take the price off, mark the item
 * owned, select it and save. All player state lives in PlayerPrefs keys that other scripts may
 * also read.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Acts as the IStoreListener passed to UnityPurchasing.Initialize, so the store calls
/// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on this component.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// btnBuy has no fixed product: Buy looks at the shop panel's category and the selected index
    /// fields to decide what to buy. The other buttons are each bound in Start to one real-money
    /// product.
    /// </summary>
    public Button btnBuy;
    public Button btnBuy1200;
    public Button btnBuy7000;
    public Button btnBuy15000;
    public Button btnBuy24000;
    public Button btnBuy10000Limit;
    public Button btnBuyRemoveAds;
    /// <summary>
    /// Both fields are static, so a store connection made by one instance is kept when the
    /// component is recreated, and Start skips initializing again. They are only set together in
    /// OnInitialized, which is what IsInitialized relies on.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// These values are the store product ids registered in InitializePurchasing and matched in
    /// ProcessPurchase. BuyComlete switches on the same text as string literals. The fields are
    /// public static and writable, so changing one here without changing the matching case label
    /// stops that pack from granting gold.
    /// </summary>
    public static string id1000gold = "id1000gold";
    public static string id3000gold = "id3000gold";
    public static string id5000gold = "id5000gold";
    public static string id10000gold = "id10000gold";
    public static string id20000gold = "id20000gold";
    public static string id30000gold = "id30000gold";
    public static string id1200gold = "id1200gold";
    public static string id7000gold = "id7000gold";
    public static string id15000gold = "id15000gold";
    public static string id24000gold = "id24000gold";
    public static string id10000goldlimit = "id10000goldlimit";
    public static string idremoveads = "idremoveads";

    /// <summary>
    /// Buy only acts while this panel is active, and every in-game purchase method calls its
    /// PanelShop component to show the not-enough-gold panel. The object must therefore carry a
    /// PanelShop component.
    /// </summary>
    public GameObject panelShop;

    /// <summary>
    /// These selected indices pick which item each category dispatcher buys. idG 0..5 maps to the
    /// six gold packs, idS 0..8 to skins, idP 0..7 to pens, idI 0..6 to inks and idBG 0..7 to
    /// themes. A value outside its range makes the dispatcher do nothing. They are public and set
    /// from outside this class.
    /// </summary>
    public int idG = 0;
    public int idS = 0;
    public int idP = 0;
    public int idI = 0;
    public int idBG = 0;

    /// <summary>
    /// Reassigned in every Start, so it points at the instance that started most recently.
    /// </summary>
    public static IAPManager Instance;
    void Start()
    {
        // Instance is set first, before the buttons are wired, so it is available as soon as this
        // object has started.
        Instance = this;
        // m_StoreController is static, so a second instance finds it already set and does not
        // initialize the store again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

        // AddListener runs once per Start. Each of the seven button fields must be assigned in the
        // scene, or Start throws before the remaining listeners are added.
        btnBuy.onClick.AddListener(Buy);
        btnBuy1200.onClick.AddListener(Buy1200Gold);
        btnBuy7000.onClick.AddListener(Buy7000Gold);
        btnBuy15000.onClick.AddListener(Buy150000Gold);
        btnBuy24000.onClick.AddListener(Buy24000Gold);
        btnBuy10000Limit.onClick.AddListener(Buy10000GoldLimit);
        btnBuyRemoveAds.onClick.AddListener(BuyRemoveAds);
    }

    /// <summary>
    /// Registers all twelve product ids with the store and starts asynchronous initialization. It
    /// returns at once, and the result arrives later in OnInitialized or OnInitializeFailed. If
    /// both store fields are already set, it does nothing.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule picks the store backend for the current platform. The builder
        // collects the catalog that is handed to Initialize below.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // Every product, idremoveads included, is registered as Consumable. Each id must also
        // exist in the store's catalog, or BuyProductID finds it missing or unavailable.
        builder.AddProduct(id1000gold, ProductType.Consumable);
        builder.AddProduct(id3000gold, ProductType.Consumable);
        builder.AddProduct(id5000gold, ProductType.Consumable);
        builder.AddProduct(id10000gold, ProductType.Consumable);
        builder.AddProduct(id20000gold, ProductType.Consumable);
        builder.AddProduct(id30000gold, ProductType.Consumable);

        builder.AddProduct(id1200gold, ProductType.Consumable);
        builder.AddProduct(id7000gold, ProductType.Consumable);
        builder.AddProduct(id15000gold, ProductType.Consumable);
        builder.AddProduct(id24000gold, ProductType.Consumable);
        builder.AddProduct(id10000goldlimit, ProductType.Consumable);
        builder.AddProduct(idremoveads, ProductType.Consumable);


        // Passes this component as the listener. Purchases requested before OnInitialized has run
        // are rejected by BuyProductID with a log message.
        UnityPurchasing.Initialize(this, builder);
    }

    
    /// <summary>
    /// Returns true only after OnInitialized has stored both objects, so any earlier or failed
    /// initialization counts as not ready.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Click handler for btnBuy. It reads the shop panel's buy value (0 gold, 1 skins, 2 pens, 3
    /// inks, 4 themes) and hands off to that category's dispatcher. Any other value, or an inactive
    /// panel, does nothing.
    /// </summary>
    private void Buy()
    {
        if (panelShop.activeInHierarchy)
        {
            // GetComponent is looked up on every click rather than cached, so it always reflects
            // the panel's current buy value.
            switch (panelShop.GetComponent<PanelShop>().buy)
            {
                case 0:
                    BuyGold();
                    break;
                case 1:
                    BuySkins();
                    break;
                case 2:
                    BuyPens();
                    break;
                case 3:
                    BuyInks();
                    break;
                case 4:
                    BuyTheme();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Plays the click sound first, then starts a real-money purchase for the pack picked by idG.
    /// Example: idG 2 calls Buy5000Gold, which requests id5000gold. An out-of-range idG still plays
    /// the click but buys nothing.
    /// </summary>
    public void BuyGold()
    {
        UISound.Instance.PlayClick();
        switch (idG)
        {
            case 0:
                Buy1000Gold();
                break;
            case 1:
                Buy3000Gold();
                break;
            case 2:
                Buy5000Gold();
                break;
            case 3:
                Buy10000Gold();
                break;
            case 4:
                Buy20000Gold();
                break;
            case 5:
                Buy30000Gold();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike BuyGold, it plays no sound here; SetSkins plays either the click or the purchase
    /// sound itself. idS 0..8 maps straight to skin numbers 0..8.
    /// </summary>
    public void BuySkins()
    {
        switch (idS)
        {
            case 0:
                BuySkinDefault();
                break;
            case 1:
                BuySkin1();
                break;
            case 2:
                BuySkin2();
                break;
            case 3:
                BuySkin3();
                break;
            case 4:
                BuySkin4();
                break;
            case 5:
                BuySkin5();
                break;
            case 6:
                BuySkin6();
                break;
            case 7:
                BuySkin7();
                break;
            case 8:
                BuySkin8();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// idP 0..7 maps directly to pen numbers passed to SetPens. Other values do nothing.
    /// </summary>
    public void BuyPens()
    {
        switch (idP)
        {
            case 0:
                BuyPenDefault();
                break;
            case 1:
                BuyPen1();
                break;
            case 2:
                BuyPen2();
                break;
            case 3:
                BuyPen3();
                break;
            case 4:
                BuyPen4();
                break;
            case 5:
                BuyPen5();
                break;
            case 6:
                BuyPen6();
                break;
            case 7:
                BuyPen7();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// idI 0..6 maps directly to ink numbers passed to SetInks. Other values do nothing.
    /// </summary>
    public void BuyInks()
    {
        switch (idI)
        {
            case 0:
                BuyInkDefault();
                break;
            case 1:
                BuyInk1();
                break;
            case 2:
                BuyInk2();
                break;
            case 3:
                BuyInk3();
                break;
            case 4:
                BuyInk4();
                break;
            case 5:
                BuyInk5();
                break;
            case 6:
                BuyInk6();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// idBG 0..7 maps directly to theme numbers passed to SetThemes. Other values do nothing.
    /// </summary>
    public void BuyTheme()
    {
        switch (idBG)
        {
            case 0:
                BuyThemeDefault();
                break;
            case 1:
                BuyTheme1();
                break;
            case 2:
                BuyTheme2();
                break;
            case 3:
                BuyTheme3();
                break;
            case 4:
                BuyTheme4();
                break;
            case 5:
                BuyTheme5();
                break;
            case 6:
                BuyTheme6();
                break;
            case 7:
                BuyTheme7();
                break;
            default:
                break;
        }
    }

    //Gold
    void Buy1000Gold()
    {
        // The six packs reached through BuyGold via idG. Each one only requests the store
        // purchase; gold is added later, when ProcessPurchase reports success.
        BuyProductID(id1000gold);
    }
    void Buy3000Gold()
    {
        BuyProductID(id3000gold);
    }
    void Buy5000Gold()
    {
        BuyProductID(id5000gold);
    }
    void Buy10000Gold()
    {
        BuyProductID(id10000gold);
    }
    void Buy20000Gold()
    {
        BuyProductID(id20000gold);
    }
    void Buy30000Gold()
    {
        BuyProductID(id30000gold);
    }

    /// <summary>
    /// These four packs, plus the limited pack and ad removal, are bound directly to their own
    /// buttons in Start instead of going through idG.
    /// </summary>
    void Buy1200Gold()
    {
        BuyProductID(id1200gold);
    }
    void Buy7000Gold()
    {
        BuyProductID(id7000gold);
    }
    /// <summary>
    /// Bound to btnBuy15000 in Start and requests id15000gold.
    /// </summary>
    void Buy150000Gold()
    {
        BuyProductID(id15000gold);
    }
    void Buy24000Gold()
    {
        BuyProductID(id24000gold);
    }

    /// <summary>
    /// Purchase starts here, but the skin unlock and the buyLimitDone flag for this pack are
    /// written in BuyComlete only after the store confirms.
    /// </summary>
    void Buy10000GoldLimit()
    {
        BuyProductID(id10000goldlimit);
    }

    /// <summary>
    /// Public so it can be called from outside as well as from btnBuyRemoveAds. The RemoveAds flag
    /// is written in BuyComlete when the purchase completes.
    /// </summary>
    public void BuyRemoveAds()
    {
        BuyProductID(idremoveads);
    }
    //Skins

    void BuySkinDefault()
    {
        // Each wrapper passes its fixed skin number to SetSkins, where the price and ownership
        // logic lives.
        SetSkins(0);
    }
    void BuySkin1()
    {
        SetSkins(1);
    }
    void BuySkin2()
    {
        SetSkins(2);
    }
    void BuySkin3()
    {
        SetSkins(3);
    }
    void BuySkin4()
    {
        SetSkins(4);
    }
    void BuySkin5()
    {
        SetSkins(5);
    }
    void BuySkin6()
    {
        SetSkins(6);
    }
    void BuySkin7()
    {
        SetSkins(7);
    }
    void BuySkin8()
    {
        SetSkins(8);
    }

    /// <summary>
    /// Selects or buys a ball skin with stored gold. Skin 0 is always free. For skins 1..8,
    /// "BallSkinN" set to 1 means owned: an owned skin is just made current in "BallSkinCurrent".
    /// Otherwise the price is checked against "Gold" and, if it is enough, deducted. The skin is
    /// then marked owned and made current, and everything is saved at once. Example: gold 4500
    /// buying skin 1 (4000) stores Gold 500, BallSkin1 1 and BallSkinCurrent 1.
    /// </summary>
    public void SetSkins(int skinNum)
    {
        // Gold is read once up front and only written back on a successful purchase, so the
        // balance is never changed on the owned or not-enough paths.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        switch (skinNum)
        {
            // Skin 0 has no ownership key or price, so it is always selectable.
            case 0:
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                break;

            //4000
            case 1:
                // Reads the same key that the purchase branch writes as "BallSkin" + skinNum.
                // BuyComlete also sets "BallSkin1" for the limited gold pack, which makes skin 1
                // owned without spending gold.
                if (PlayerPrefs.GetInt("BallSkin1", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // The comparison is strict, so exactly 4000 gold is enough. Example: 3999
                    // shows the not-enough panel, while 4000 leaves Gold at 0 and unlocks the
                    // skin.
                    if (gold < 4000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        // Returns before any PlayerPrefs write, so a failed attempt changes
                        // neither the current skin nor the balance.
                        return;
                    }
                    else
                    {
                        // All four values are written before a single Save, so the deduction, the
                        // ownership flag and the new selection are persisted together.
                        UISound.Instance.PlayBuyInShop();
                        gold -= 4000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5000
            case 2:
                // Same pattern as skin 1, with the price shown above each case. Example: 5200 gold
                // buying skin 2 stores Gold 200.
                if (PlayerPrefs.GetInt("BallSkin2", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 5000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //6000
            case 3:
                if (PlayerPrefs.GetInt("BallSkin3", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 6000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 6000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5500
            case 4:
                if (PlayerPrefs.GetInt("BallSkin4", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Example: 5400 gold is below 5500, so skin 4 is refused and nothing is
                    // written.
                    if (gold < 5500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3000
            case 5:
                if (PlayerPrefs.GetInt("BallSkin5", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3500
            case 6:
                if (PlayerPrefs.GetInt("BallSkin6", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //6500
            case 7:
                if (PlayerPrefs.GetInt("BallSkin7", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 6500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 6500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //7000
            case 8:
                // Example: 9000 gold buying skin 8 stores Gold 2000, BallSkin8 1 and
                // BallSkinCurrent 8.
                if (PlayerPrefs.GetInt("BallSkin8", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 7000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 7000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BallSkin" + skinNum, 1);
                        PlayerPrefs.SetInt("BallSkinCurrent", skinNum);
                        PlayerPrefs.Save();
                    }
                }
                break;
            default:
                break;
        }
    }

    //Pen
    void BuyPenDefault()
    {
        SetPens(0);
    }
    void BuyPen1()
    {
        SetPens(1);
    }
    void BuyPen2()
    {
        SetPens(2);
    }
    void BuyPen3()
    {
        SetPens(3);
    }
    void BuyPen4()
    {
        SetPens(4);
    }
    void BuyPen5()
    {
        SetPens(5);
    }
    void BuyPen6()
    {
        SetPens(6);
    }
    void BuyPen7()
    {
        SetPens(7);
    }

    /// <summary>
    /// Same flow as SetSkins, using "PenTypeN" as the owned flag and "PenType" as the selected pen.
    /// Pen 0 is free. Example: 2500 gold buying pen 1 (2000) stores Gold 500, PenType1 1 and
    /// PenType 1.
    /// </summary>
    public void SetPens(int penNum)
    {
        // Read once. It is written back only after the price check passes, so the owned and
        // refused paths leave it unchanged.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        switch (penNum)
        {
            case 0:
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                break;

            //2000
            case 1:
                // Reads the key written below as "PenType" + penNum. The selected pen is stored in
                // the plain "PenType" key, which shares that prefix, so owned flags use "PenType1"
                // through "PenType7".
                if (PlayerPrefs.GetInt("PenType1", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Strict less-than, so a balance equal to the price is accepted and drops to
                    // exactly 0.
                    if (gold < 2000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 2000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //2500
            case 2:
                if (PlayerPrefs.GetInt("PenType2", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Example: 2400 gold is below 2500, so the not-enough panel is shown and the
                    // method returns without saving.
                    if (gold < 2500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 2500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3000
            case 3:
                if (PlayerPrefs.GetInt("PenType3", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //4000
            case 4:
                if (PlayerPrefs.GetInt("PenType4", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 4000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 4000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //4500
            case 5:
                if (PlayerPrefs.GetInt("PenType5", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 4500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 4500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5000
            case 6:
                if (PlayerPrefs.GetInt("PenType6", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 5000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //6000
            case 7:
                // Example: 6000 gold buying pen 7 leaves Gold 0, PenType7 1 and PenType 7.
                if (PlayerPrefs.GetInt("PenType7", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("PenType", penNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 6000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 6000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("PenType" + penNum, 1);
                        PlayerPrefs.SetInt("PenType", penNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            default:
                break;
        }
    }

    //ink
    void BuyInkDefault()
    {
        SetInks(0);
    }
    void BuyInk1()
    {
        SetInks(1);
    }
    void BuyInk2()
    {
        SetInks(2);
    }
    void BuyInk3()
    {
        SetInks(3);
    }
    void BuyInk4()
    {
        SetInks(4);
    }
    void BuyInk5()
    {
        SetInks(5);
    }
    void BuyInk6()
    {
        SetInks(6);
    }

    /// <summary>
    /// Same flow as SetSkins, using "InkTypeN" as the owned flag and "InkType" as the selected ink.
    /// Ink 0 is free. Inks 1, 2 and 3 cost 1000 each. Example: 2500 gold buying ink 1, then ink 2,
    /// leaves 500.
    /// </summary>
    public void SetInks(int inkNum)
    {
        // Read at the start of each call, so each purchase sees the balance saved by the previous
        // one.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        switch (inkNum)
        {
            case 0:
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                break;

            //1000
            case 1:
                if (PlayerPrefs.GetInt("InkType1", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Example: 999 gold is refused, while 1000 gold buys ink 1 and leaves Gold 0.
                    if (gold < 1000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 1000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //1000
            case 2:
                if (PlayerPrefs.GetInt("InkType2", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 1000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 1000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //1000
            case 3:
                if (PlayerPrefs.GetInt("InkType3", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 1000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 1000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3000
            case 4:
                if (PlayerPrefs.GetInt("InkType4", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5000
            case 5:
                if (PlayerPrefs.GetInt("InkType5", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 5000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //7000
            case 6:
                if (PlayerPrefs.GetInt("InkType6", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("InkType", inkNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Example: 7500 gold buying ink 6 stores Gold 500, InkType6 1 and InkType 6.
                    if (gold < 7000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 7000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("InkType" + inkNum, 1);
                        PlayerPrefs.SetInt("InkType", inkNum);
                        PlayerPrefs.Save();
                    }
                }
                break;
            default:
                break;
        }
    }

    //background
    void BuyThemeDefault()
    {
        SetThemes(0);
    }
    void BuyTheme1()
    {
        SetThemes(1);
    }
    void BuyTheme2()
    {
        SetThemes(2);
    }
    void BuyTheme3()
    {
        SetThemes(3);
    }
    void BuyTheme4()
    {
        SetThemes(4);
    }
    void BuyTheme5()
    {
        SetThemes(5);
    }
    void BuyTheme6()
    {
        SetThemes(6);
    }
    void BuyTheme7()
    {
        SetThemes(7);
    }

    /// <summary>
    /// Same flow as SetSkins for background themes, using "BGTypeN" as the owned flag and "BGType"
    /// as the selected theme. Theme 0 is free. Example: 4000 gold buying theme 7 (4000) leaves Gold
    /// 0, BGType7 1 and BGType 7.
    /// </summary>
    public void SetThemes(int themeNum)
    {
        // Read once. It is written back only when a purchase goes through.
        int gold = PlayerPrefs.GetInt("Gold", 0);
        switch (themeNum)
        {
            case 0:
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                break;

            //4000
            case 1:
                // Reads the key written below as "BGType" + themeNum, so the literal here must
                // match that pattern for ownership to be found on later calls.
                if (PlayerPrefs.GetInt("BGType1", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 4000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 4000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5000
            case 2:
                if (PlayerPrefs.GetInt("BGType2", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 5000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //6000
            case 3:
                if (PlayerPrefs.GetInt("BGType3", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 6000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 6000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //5500
            case 4:
                if (PlayerPrefs.GetInt("BGType4", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    // Example: 5600 gold buying theme 4 (5500) leaves 100.
                    if (gold < 5500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 5500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3000
            case 5:
                if (PlayerPrefs.GetInt("BGType5", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //3500
            case 6:
                if (PlayerPrefs.GetInt("BGType6", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 3500)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 3500;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            //4000
            case 7:
                if (PlayerPrefs.GetInt("BGType7", 0) == 1)
                {
                    UISound.Instance.PlayClick();
                    PlayerPrefs.SetInt("BGType", themeNum);
                    PlayerPrefs.Save();
                }
                else
                {
                    if (gold < 4000)
                    {
                        panelShop.GetComponent<PanelShop>().ShowPanelNotEnough();
                        return;
                    }
                    else
                    {
                        UISound.Instance.PlayBuyInShop();
                        gold -= 4000;
                        PlayerPrefs.SetInt("Gold", gold);
                        PlayerPrefs.SetInt("BGType" + themeNum, 1);
                        PlayerPrefs.SetInt("BGType", themeNum);
                        PlayerPrefs.Save();
                    }
                }
                break;

            default:
                break;
        }
    }

    //function
    void BuyProductID(string productId)
    {
        // Starts a real-money purchase. It quietly logs and returns if the store is not ready, or
        // if the id is unknown to the store or not currently available. Nothing is granted here:
        // gold is added only after the store calls ProcessPurchase.
        if (IsInitialized())
        {
            // WithID looks the id up in the catalog that InitializePurchasing registered, so an id
            // missing from that list comes back null.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Returns immediately. The store then shows its purchase flow and later calls
                // either ProcessPurchase or OnPurchaseFailed on this listener.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Asks the Apple store to restore past transactions on iPhone and macOS players only; every
    /// other platform just logs. The callback receives only a success flag, which is logged. This
    /// method grants nothing directly.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // GetExtension returns the Apple-specific interface from the provider stored in
            // OnInitialized, which IsInitialized has already confirmed is set.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both objects here is what makes IsInitialized return true, which in turn allows
        // BuyProductID and RestorePurchases to proceed.
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs. The static fields stay null, so later purchase attempts log "Not initialized"
        // until InitializePurchasing is called again and succeeds.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Called by the store for each successful purchase. Each known id is matched with an ordinal,
    /// case-sensitive comparison and passed to BuyComlete, which adds the gold and saves
    /// PlayerPrefs before this method returns. Returning Complete tells the store the purchase is
    /// finished, so it will not be delivered again. An id matching none of the branches skips
    /// BuyComlete but is still returned as Complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, id1000gold, StringComparison.Ordinal))
        {
            BuyComlete(id1000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id3000gold, StringComparison.Ordinal))
        {
            BuyComlete(id3000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id5000gold, StringComparison.Ordinal))
        {
            BuyComlete(id5000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id10000gold, StringComparison.Ordinal))
        {
            BuyComlete(id10000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id20000gold, StringComparison.Ordinal))
        {
            BuyComlete(id20000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id30000gold, StringComparison.Ordinal))
        {
            BuyComlete(id30000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id1200gold, StringComparison.Ordinal))
        {
            BuyComlete(id1200gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id7000gold, StringComparison.Ordinal))
        {
            BuyComlete(id7000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id15000gold, StringComparison.Ordinal))
        {
            BuyComlete(id15000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id24000gold, StringComparison.Ordinal))
        {
            BuyComlete(id24000gold);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, id10000goldlimit, StringComparison.Ordinal))
        {
            BuyComlete(id10000goldlimit);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, idremoveads, StringComparison.Ordinal))
        {
            BuyComlete(idremoveads);
        }
        // This is reached on every path, matched or not, after any granting has already been
        // saved.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id and the failure reason. No gold or PlayerPrefs value is
        // changed, and nothing was granted at purchase start.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Maps a confirmed product id to what it grants. Several packs grant more gold than the number
    /// in their id: id3000gold adds 3150, id5000gold 5500, id10000gold 11500, id20000gold 24000,
    /// id30000gold 37500, id7000gold 8000, id15000gold 18000 and id24000gold 29000. id1000gold,
    /// id1200gold and id10000goldlimit add exactly their number. After the switch, "RemoveAds" is
    /// set to 1 for every id passed in.
    /// </summary>
    private void BuyComlete(string _productID)
    {
        // Case labels are string literals that must equal the static id fields' values.
        // ProcessPurchase passes the field, so a changed field value falls through to default.
        switch (_productID)
        {
            case "id1000gold":
                AddGold(1000);
                break;
            case "id3000gold":
                // Example: with 500 gold saved, completing id3000gold calls AddGold(3150) and
                // stores 3650.
                AddGold(3150);
                break;
            case "id5000gold":
                AddGold(5500);
                break;
            case "id10000gold":
                AddGold(11500);
                break;
            case "id20000gold":
                AddGold(24000);
                break;
            case "id30000gold":
                AddGold(37500);
                break;

            case "id1200gold":
                AddGold(1200);
                break;
            case "id7000gold":
                AddGold(8000);
                break;
            case "id15000gold":
                AddGold(18000);
                break;
            case "id24000gold":
                AddGold(29000);
                break;

            case "id10000goldlimit":
                AddGold(10000);
                // Besides the gold, this pack marks skin 1 owned, using the same key SetSkins
                // checks, and records buyLimitDone. It does not change the selected skin.
                PlayerPrefs.SetInt("BallSkin1", 1);
                PlayerPrefs.SetInt("buyLimitDone", 1);
                PlayerPrefs.Save();
                break;
            case "idremoveads":
                // No gold is added for this product. The ad-removal flag is written below, after
                // the switch.
                Debug.Log("removeAds");
                break;
            default:
                break;
        }

        // Runs after every branch, including default, so any completed product also leaves
        // "RemoveAds" at 1. The Save here persists it even for ids that wrote nothing else.
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds _gold to the saved balance and saves right away, so the grant is on disk before
    /// ProcessPurchase returns Complete.
    /// </summary>
    private void AddGold(int _gold)
    {
        // GetInt with no default returns 0 when "Gold" has never been set, so a first purchase
        // starts from zero.
        int gold = PlayerPrefs.GetInt("Gold");
        // Example: 1200 saved plus a 29000 grant from id24000gold stores 30200.
        int g = gold + _gold;
        PlayerPrefs.SetInt("Gold", g);
        PlayerPrefs.Save();
    }
}
