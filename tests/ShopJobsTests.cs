/*
 * Tests that play the game through its UI: each test taps scene paths with PlayHost.Run, advances
 * the engine by seconds or frames, then checks GameDataUtils state, on-screen text and button
 * states. The helpers build paths to a tab's button or to Item{i}/Button_Buy under that tab's
 * scroll content, and FastCashGives checks the gather panel that fast-cash rewards open. Every
 * test starts from GameHelper.ReturningPlayer(). Paid items only grant when
 * Store.PayNextPurchase() comes just before the tap. Ad items depend on _SDK.AdService.VideoReady.
 */
using System.Collections.Generic;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Boosts, shop, settings and gather, tapped as a returning player taps them.
public class ShopJobsTests
{
    /// <summary>
    /// Tab names such as Boost, Shop or Settings are appended to this prefix to reach the tab
    /// button or that tab's item list.
    /// </summary>
    const string Tabs = "UIMainFactory/UIRL/CommodityPanelGroup/";
    const string Top = "UIMainFactory/UITop/TopPanle/";
    const string Gather = "UIGather/Panel_Gather/";
    const string Setting = "UI_SettingPlane/Panel_Setting/";

    /// <summary>
    /// After the tap, one second of engine time runs before any item tap or lookup.
    /// </summary>
    static void OpenTab(string tab)
    {
        PlayHost.Run("tap " + Tabs + tab + "/Button_Settings");
        Engine.RunSeconds(1);
    }

    /// <summary>
    /// Item indexes start at zero, so i = 4 taps the fifth item's Button_Buy; two frames run after
    /// the tap.
    /// </summary>
    static void TapItem(string tab, int i)
    {
        PlayHost.Run("tap " + Tabs + tab + "/Panel_Settings/Viewport/Content/Item" + i + "/Button_Buy");
        Engine.RunFrames(2);
    }

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, so the item must exist and be
    /// active or GetComponent throws.
    /// </summary>
    static Button ItemButton(string tab, int i)
    {
        return GameObject.Find(Tabs + tab + "/Panel_Settings/Viewport/Content/Item" + i + "/Button_Buy").GetComponent<Button>();
    }

    static string ItemText(string tab, int i, string part)
    {
        return GameHelper.Text(Tabs + tab + "/Panel_Settings/Viewport/Content/Item" + i + "/" + part);
    }

    static GatherAnimationController CoinAnimation()
    {
        return GameObject.Find("UIMainFactory/CoinAnimation").GetComponent<GatherAnimationController>();
    }

    /// <summary>The fast-cash gather panel shows the amount; Done adds it to the money.</summary>
    static void FastCashGives(BigInteger amount)
    {
        // The gather panel must already be open, and its Money label must match the amount
        // formatted with one decimal place.
        Assert.Equal(GameDataUtils.getUnitOnePointString(amount, 1), GameHelper.Text(Gather + "Money"));
        // The money before the tap is kept so the exact sum can be checked. For example, 10 per
        // second over 7200 seconds must add 72000.
        BigInteger before = GameDataUtils._currentMoney;
        PlayHost.Run("tap " + Gather + "Button_GatherFastOnly");
        Engine.RunSeconds(1);
        Assert.Equal(before + amount, GameDataUtils._currentMoney);
        // The panel must be gone one second after Done.
        Assert.Null(GameObject.Find("UIGather"));
    }

    [Fact]
    public void BoostTabFastCashByAdAndDiamondsCashX2AndPermanentMultipliers()
    {
        GameHelper.ReturningPlayer();
        // The per-second income value scales every fast-cash reward: 7200, 86400, 259200 and
        // 604800 seconds are two hours, one, three and seven days.
        BigInteger perSecond = GameController._instance.caculateUnLuckType();
        OpenTab("Boost");

        TapItem("Boost", 0);
        FastCashGives(perSecond * 7200);
        // Above 7190 means nearly all of a two-hour cooldown is left, and the label counts down
        // from 1:59.
        Assert.True(GameDataUtils.FastCashCD > 7190);
        Assert.False(ItemButton("Boost", 0).interactable);
        Assert.StartsWith("1:59:", ItemText("Boost", 0, "Button_Buy/Text"));

        // 5850 diamonds is exactly the total cost of items 1–3 and 5–8, so the check below that
        // nothing is left proves that every one of these purchases was charged.
        GameDataUtils._currentDiamond = 50 + 125 + 200 + 450 + 825 + 1450 + 2750;
        int[] seconds = { 86400, 259200, 604800 };
        for (int i = 0; i < 3; i++)
        {
            TapItem("Boost", 1 + i);
            FastCashGives(perSecond * seconds[i]);
        }
        // Items 5 to 8 each add to buff 1, which is checked as permanent with a summed multiplier
        // of 4+8+16+32 = 60.
        for (int i = 5; i <= 8; i++)
        {
            TapItem("Boost", i);
        }
        Assert.Equal(0f, GameDataUtils._currentDiamond);
        Assert.Equal("0", GameHelper.Text(Top + "GemCount/Panel_Count/Text_Count"));
        Assert.True(GameDataUtils._AllBuffsList[1].isPermanent);
        Assert.Equal(4 + 8 + 16 + 32, GameDataUtils._AllBuffsList[1].Multi);

        // Item 4 is the ad-paid boost. It must copy the first dashboard entry's multiple into buff
        // 2, start a duration, and show the shared timeTextBuffADS string.
        TapItem("Boost", 4);
        Engine.RunSeconds(2);
        Assert.Equal((int)GameDataUtils._dashboardData[0].Multiple, GameDataUtils._AllBuffsList[2].Multi);
        Assert.True(GameDataUtils._AllBuffsList[2].duration > 0);
        Assert.Equal(GameController._instance._mapRoot.timeTextBuffADS, ItemText("Boost", 4, "LebelScend"));
    }

    [Fact]
    public void ShopFreeGemByAdAndPaidPurchasesGrantWhatTheCodeGrants()
    {
        GameHelper.ReturningPlayer();
        BigInteger perSecond = GameController._instance.caculateUnLuckType();
        OpenTab("Shop");
        // The effect count is read first, so a rise of exactly one shows that a single animation
        // played.
        int effects = CoinAnimation().playCount;

        // Item 1 is the free gem by ad: it gives 10 diamonds and plays a GEM-type animation.
        TapItem("Shop", 1);
        Assert.Equal(10f, GameDataUtils._currentDiamond);
        Assert.Equal("10", GameHelper.Text(Top + "GemCount/Panel_Count/Text_Count"));
        Assert.Equal(effects + 1, CoinAnimation().playCount);
        Assert.Equal(CEventObj.AnimType.GEM, CoinAnimation().lastAnimType);

        // Without this call the store leaves the purchase unpaid and nothing is granted.
        UnityEngine.Purchasing.Store.PayNextPurchase();
        // Item 2 adds 100 diamonds (10 to 110), marks SpecitalBuy, locks its button as Gained, and
        // also opens a two-hour fast-cash panel.
        TapItem("Shop", 2);
        Assert.Equal(110f, GameDataUtils._currentDiamond);
        Assert.True(GameDataUtils.SpecitalBuy);
        Assert.False(ItemButton("Shop", 2).interactable);
        Assert.Equal("Gained", ItemText("Shop", 2, "Button_Buy/Text"));
        FastCashGives(perSecond * 7200);

        UnityEngine.Purchasing.Store.PayNextPurchase();
        // Item 5 adds 550 diamonds, taking 110 to 660.
        TapItem("Shop", 5);
        Assert.Equal(660f, GameDataUtils._currentDiamond);

        UnityEngine.Purchasing.Store.PayNextPurchase();
        // Item 0 sets removeAds and clears isShowStop.
        TapItem("Shop", 0);
        Assert.True(GameDataUtils.removeAds);
        Assert.False(GameDataUtils.isShowStop);
    }

    [Fact]
    public void SettingsDialogSoundLanguagesPrivacyLinksAndTheNoAdsItem()
    {
        // The returned prefs are later passed to Boot, which restarts the game from them and shows
        // that sound-off survives a restart as zero volume.
        string prefs = GameHelper.ReturningPlayer();
        PlayHost.Run("tap " + Top + "Button_Setting");
        PlayHost.Run("tap " + Setting + "Button_Sound");
        Assert.False(MSoundManager.isAllVolumeOn());
        GameHelper.Boot(prefs);
        Assert.Equal(0f, AudioListener.volume);
        PlayHost.Run("tap " + Top + "Button_Setting");
        // The sound icon is absent while sound is off and returns when sound is turned back on.
        Assert.Null(GameObject.Find(Setting + "Button_Sound/Icon"));
        PlayHost.Run("tap " + Setting + "Button_Sound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.NotNull(GameObject.Find(Setting + "Button_Sound/Icon"));

        var titles = new HashSet<string>();
        var gathers = new HashSet<string>();
        // Each language must be saved under mLanguage. The two sets reaching nine entries show
        // that each language gives its own title and collect text. EN comes last so the title ends
        // as Settings.
        foreach (string lang in new[] { "CN", "FR", "JP", "DE", "KR", "NED", "AR", "RU", "EN" })
        {
            PlayHost.Run("tap " + Setting + "Button_Language");
            PlayHost.Run("tap UI_SettingPlane/Panel_Language/SelectArea/" + lang);
            Assert.Equal(lang, PlayerPrefs.GetString("mLanguage"));
            titles.Add(GameHelper.Text(Setting + "Title"));
            gathers.Add(GameHelper.Text(Top + "Button_Collect/Text_Collet"));
        }
        Assert.Equal(9, titles.Count);
        Assert.Equal(9, gathers.Count);
        Assert.Equal("Settings", GameHelper.Text(Setting + "Title"));

        PlayHost.Run("tap " + Setting + "Button_Privacy");
        Assert.Equal("PRIVACY", GameHelper.Text("EUAgreement/Title"));
        PlayHost.Run("tap EUAgreement/Button_Close");
        Engine.RunFrames(2);
        Assert.Null(GameObject.Find("EUAgreement"));
        PlayHost.Run("tap " + Setting + "Button_Evaluate");
        // Application.LastOpenedURL records the last link opened, here the evaluate and then the
        // Facebook URL.
        Assert.Equal(GameDataUtils._EvaluateUrl, Application.LastOpenedURL);
        PlayHost.Run("tap " + Setting + "Button_FaceBook");
        Assert.Equal(GameDataUtils._FaceBookUrl, Application.LastOpenedURL);
        PlayHost.Run("tap UI_SettingPlane/Button_Close");
        Engine.RunFrames(2);
        Assert.Null(GameObject.Find("UI_SettingPlane"));

        // The Settings tab's item 0 is a paid no-ads item.
        OpenTab("Settings");
        UnityEngine.Purchasing.Store.PayNextPurchase();
        TapItem("Settings", 0);
        Assert.True(GameDataUtils.removeAds);
        Assert.Equal("Gained", ItemText("Settings", 0, "Button_Buy/Text"));
    }

    [Fact]
    public void CollectOpensTheGatherPanelGatherX1AndX2ByAd()
    {
        GameHelper.ReturningPlayer();
        // Pass 1 taps Gather and pass 2 taps Double, so times doubles as the payout multiplier.
        for (int times = 1; times <= 2; times++)
        {
            // Fifteen seconds let uncollected money build up before Collect is tapped.
            Engine.RunSeconds(15);
            PlayHost.Run("tap " + Top + "Button_Collect");
            Engine.RunFrames(2);
            BigInteger collected = GameDataUtils._collectMoney;
            Assert.True(collected > 0);
            Assert.Equal("Gather X2", GameHelper.Text(Gather + "Button_Double/com/Text"));
            BigInteger money = GameDataUtils._currentMoney;
            BigInteger lifetime = GameDataUtils._achievementBuriedPoint._LifeTimeCash;
            int effects = CoinAnimation().playCount;
            PlayHost.Run("tap " + Gather + (times == 1 ? "Button_Gather" : "Button_Double"));
            // Money grows by collected × times, but lifetime cash grows by collected only. For
            // example, collecting 300 with Double adds 600 to money and 300 to lifetime.
            Assert.Equal(money + collected * times, GameDataUtils._currentMoney);
            Assert.Equal(lifetime + collected, GameDataUtils._achievementBuriedPoint._LifeTimeCash);
            Assert.Equal(new BigInteger(0), GameDataUtils._collectMoney);
            Assert.Equal(effects + 1, CoinAnimation().playCount);
            Assert.Equal(CEventObj.AnimType.COIN, CoinAnimation().lastAnimType);
            Assert.Equal(GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1), GameHelper.Text(Top + "Text_CurrentMoney"));
            Engine.RunSeconds(1);
            Assert.Null(GameObject.Find("UIGather"));
        }
    }

    [Fact]
    public void TooFewDiamondsOpensTheShopAndSpendsNothing()
    {
        GameHelper.ReturningPlayer();
        OpenTab("Boost");
        // With 49 diamonds, each tapped item must leave the count unchanged, so none of them is
        // bought.
        GameDataUtils._currentDiamond = 49;
        foreach (int i in new[] { 1, 2, 3, 5, 6, 7, 8 })
        {
            TapItem("Boost", i);
            Assert.Equal(49f, GameDataUtils._currentDiamond);
            // A Shop Mask that no longer takes raycasts is what the test counts as the shop having
            // opened.
            Assert.False(GameObject.Find(Tabs + "Shop/Mask").GetComponent<Image>().raycastTarget);
            // The tap switched tabs, so Boost is reopened before the next item.
            OpenTab("Boost");
        }
        Assert.Null(GameObject.Find("UIGather"));
        Assert.Equal(0, GameDataUtils._AllBuffsList[1].Multi);
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        GameHelper.ReturningPlayer();
        BigInteger money = GameDataUtils._currentMoney;
        OpenTab("Shop");
        // Item 1, the ad gem, is left out. Every other shop item and the Settings item 0 are
        // tapped without PayNextPurchase.
        foreach (int i in new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 })
        {
            TapItem("Shop", i);
        }
        OpenTab("Settings");
        TapItem("Settings", 0);
        Assert.Equal(0f, GameDataUtils._currentDiamond);
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.False(GameDataUtils.removeAds);
        Assert.False(GameDataUtils.SpecitalBuy);
        Assert.False(GameDataUtils.isShowStop);
        Assert.Null(GameObject.Find("UIGather"));
        // An unpaid no-ads item keeps its price label instead of showing Gained.
        Assert.Equal("$2.99", ItemText("Settings", 0, "Button_Buy/Text"));
    }

    [Fact]
    public void NoVideoReadyGreysTheAdButtonsAndGrantsNothing()
    {
        GameHelper.ReturningPlayer();
        // The finally block sets this flag back to true, so later tests start with a video ready.
        _SDK.AdService.VideoReady = false;
        try
        {
            OpenTab("Boost");
            Assert.False(ItemButton("Boost", 0).interactable);
            Assert.False(ItemButton("Boost", 4).interactable);
            TapItem("Boost", 0);
            TapItem("Boost", 4);
            // A cooldown still at or below zero shows that fast cash never started.
            Assert.True(GameDataUtils.FastCashCD <= 0);
            Assert.Equal(0, GameDataUtils._AllBuffsList[2].duration);
            OpenTab("Shop");
            Assert.False(ItemButton("Shop", 1).interactable);
            TapItem("Shop", 1);
            Assert.Equal(0f, GameDataUtils._currentDiamond);

            Engine.RunSeconds(10);
            PlayHost.Run("tap " + Top + "Button_Collect");
            Engine.RunFrames(2);
            BigInteger money = GameDataUtils._currentMoney;
            // With no video ready, the Double button reads Loading... and tapping it adds nothing
            // and leaves the panel open.
            Assert.Equal("Loading...", GameHelper.Text(Gather + "Button_Double/com/Text"));
            PlayHost.Run("tap " + Gather + "Button_Double");
            Engine.RunSeconds(1);
            Assert.Equal(money, GameDataUtils._currentMoney);
            Assert.NotNull(GameObject.Find("UIGather"));

            // Once a video is ready, one second later the Double button has become interactable.
            _SDK.AdService.VideoReady = true;
            Engine.RunSeconds(1);
            Assert.True(GameObject.Find(Gather + "Button_Double").GetComponent<Button>().interactable);
        }
        finally
        {
            _SDK.AdService.VideoReady = true;
        }
    }
}
