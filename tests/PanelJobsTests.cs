/*
 * Drives the game's side panels as a returning player, tapping UI paths through the Play host and
 * advancing engine time. Each test then checks both the shown text and the static game data behind
 * it. Every test starts from GameHelper.ReturningPlayer, so the guidance is off and vehicle 0 is
 * unlocked. BuyVehicles opens the vehicle list, buys the given items and turns back.
 * OpenLevelUpgrade works out the ten-level worth and cost before opening that offer. Ad and
 * purchase outcomes are steered through _SDK.AdService.VideoReady and Store.PayNextPurchase.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Achievements, dashboard, daily gift, random special buff, lucky ball, rating prompt, level mode, level-upgrade offer;
// each played as a returning player through the Play host.
public class PanelJobsTests
{
    const string Vehicle = "UIMainFactory/UIRL/CommodityPanelGroup/Vehicle";

    /// <summary>
    /// Taps the buy buttons in the order given. GameHelper.Tap asserts that the host answered
    /// "tapped", so a missing or inactive button fails the test at once.
    /// </summary>
    static void BuyVehicles(params int[] items)
    {
        GameHelper.Tap(Vehicle + "/Button_Settings");
        foreach (int i in items)
        {
            GameHelper.Tap(Vehicle + "/Panel_Settings/Viewport/Content/Item" + i + "/Button_Buy");
        }
        GameHelper.Tap(Vehicle + "/Button_TurnBack");
    }

    [Fact]
    public void AchievementsListSixAndAReachedOneIsClaimedForItsDiamonds()
    {
        GameHelper.ReturningPlayer();
        // Ten collect-and-gather rounds. Each round waits until collectable money exists, lets one
        // more second pass, then collects and gathers, so the Collections achievement reaches 10.
        for (int i = 0; i < 10; i++)
        {
            while (GameDataUtils._collectMoney <= 0)
            {
                Engine.RunSeconds(1);
            }
            Engine.RunSeconds(1);
            GameHelper.Tap("UIMainFactory/UITop/TopPanle/Button_Collect");
            GameHelper.Tap("UIGather/Panel_Gather/Button_Gather");
            Engine.RunSeconds(1);
        }
        GameHelper.Tap("UIMainFactory/Achievements");
        string item = "UIAchievements/Scroll View/Viewport/Content/Item";
        // Six of the first seven item slots show a progress line. The third item, Collections,
        // reads 10/10 after the ten gathers.
        Assert.Equal(6, Enumerable.Range(0, 7).Count(i => GameHelper.Shown(item + i + "/Progress")));
        Assert.Equal("Collections", GameHelper.Text(item + "2/Lebel"));
        Assert.Equal("10/10", GameHelper.Text(item + "2/Progress"));
        // Claiming pays 5 diamonds from zero and moves the target to 50. The next reward then
        // shows x10 and the claim button is gone.
        GameHelper.Tap(item + "2/Button_Gather");
        Assert.Equal(5f, GameDataUtils._currentDiamond);
        Assert.Equal("10/50", GameHelper.Text(item + "2/Progress"));
        Assert.Equal("x10", GameHelper.Text(item + "2/Reward/Text"));
        Assert.False(GameHelper.Shown(item + "2/Button_Gather"));
    }

    [Fact]
    public void DashboardAdRaisesTheLevelTheNeedleAndTheTime()
    {
        GameHelper.ReturningPlayer();
        GameHelper.Tap("UIMainFactory/Dashboard");
        string p = "UIDashboard/Panel_Dashboard/";
        // The needle is read around each ad: 78 degrees at level 0, 42.5 at level 1 and 0 at level
        // 2.
        Transform needle = GameObject.Find(p + "NeedleParent").transform;
        Assert.Equal("PRICEx2", GameHelper.Text(p + "Multiple"));
        Assert.Equal("", GameHelper.Text(p + "Time"));
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 78f)), needle.localRotation);
        // Each ad tap raises buff 2 by one level and adds time, so the second duration must exceed
        // the first. The Time text changes from empty to h:m:s form.
        GameHelper.Tap(p + "Button_ADS");
        long first = GameDataUtils._AllBuffsList[2].duration;
        Assert.Equal(1, GameDataUtils._AllBuffsList[2].mlevel);
        Assert.True(first > 0);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 42.5f)), needle.localRotation);
        Assert.Matches(@"^\d+:\d+:\d+$", GameHelper.Text(p + "Time"));
        GameHelper.Tap(p + "Button_ADS");
        Assert.Equal(2, GameDataUtils._AllBuffsList[2].mlevel);
        Assert.True(GameDataUtils._AllBuffsList[2].duration > first);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 0f)), needle.localRotation);
        // After closing, the main screen's dashboard window still carries the PRICEx2 label.
        GameHelper.Tap(p + "Button_Close");
        Assert.False(GameHelper.Shown("UIDashboard"));
        Assert.Equal("PRICEx2", GameHelper.Text("UIMainFactory/Dashboard/Window2/Text"));
    }

    [Fact]
    public void DailyGiftShowsWithTwoVehiclesAndAPaidPurchaseGrantsIt()
    {
        GameHelper.ReturningPlayer();
        // The gift button is hidden while only one vehicle is owned and shows a second after
        // vehicle 1 is bought.
        Assert.False(GameHelper.Shown("UIMainFactory/GameGift"));
        BuyVehicles(1);
        Engine.RunSeconds(1);
        GameHelper.Tap("UIMainFactory/GameGift");
        string p = "UIGameGift/Panel_Gift/";
        Assert.Equal("x600", GameHelper.Text(p + "GemNumb"));
        Assert.Equal("x3", GameHelper.Text(p + "Boost"));
        Assert.Matches(@"^\d+:\d+:\d+$", GameHelper.Text(p + "Time"));
        // PayNextPurchase makes the following purchase succeed. The paid gift sets hasGoneGift,
        // adds 600 diamonds to zero, sets buff 1 to x3, closes its panel and opens the gather
        // panel with an amount.
        Store.PayNextPurchase();
        GameHelper.Tap(p + "Button_Buy");
        Assert.True(GameDataUtils.hasGoneGift);
        Assert.Equal(600f, GameDataUtils._currentDiamond);
        Assert.Equal(3, GameDataUtils._AllBuffsList[1].Multi);
        Assert.False(GameHelper.Shown("UIGameGift"));
        Assert.NotEqual("", GameHelper.Text("UIGather/Panel_Gather/Money"));
    }

    [Fact]
    public void RandomSpecialBuffIsFreeTwiceThenAfterAnAdAndTakesEffect()
    {
        string prefs = GameHelper.ReturningPlayer();
        Random.InitState(3); // with this seed the three takes are Firepower, RareMetals and Bomb
        // WorthWithBuffs is non-public, so it is invoked by reflection on the collector under the
        // map root's GarbageCollect child.
        MethodInfo worth = typeof(BallsCollector).GetMethod("WorthWithBuffs", BindingFlags.Instance | BindingFlags.NonPublic);
        BallsCollector collector = GameController._instance._mapRoot.transform.Find("GarbageCollect").GetComponent<BallsCollector>();
        for (int k = 0; k < 3; k++)
        {
            // The event is first tapped after 62 s and then after each further 180 s. The panel
            // button fills buff slot 3, whose duration must equal the BuffView2 timer text.
            Engine.RunSeconds(k == 0 ? 62 : 180);
            GameHelper.Tap("UIMainFactory/RandomEventSP");
            Assert.NotEqual("", GameHelper.Text("UI_RandomEventSP/Panel_RandomEvent/Title"));
            GameHelper.Tap("UI_RandomEventSP/Panel_RandomEvent/Button");
            BaseBuff buff = GameDataUtils._AllBuffsList[3];
            Assert.True(buff.duration > 0);
            Assert.Equal(buff.duration.ToString(), GameHelper.Text("UIMainFactory/MultipleList/BuffView2/Time"));
            switch (buff.StrID)
            {
                case "Firepower":
                    Assert.Equal(2f, Time.timeScale);
                    break;
                case "Bomb":
                    // Bomb sets ball creation to a fifth of part 0's value, floored at 0.5 s. A
                    // part value of 5 gives 1 s, and a value of 2 gives 0.5 s.
                    Assert.Equal(System.Math.Max(0.5f, GameDataUtils._currentPartDatas[0]._mPartData * 0.2f), GameDataUtils.LoopCreateBallTime);
                    break;
                default:
                    Assert.Equal("RareMetals", buff.StrID);
                    // RareMetals doubles a worth passed through WorthWithBuffs: 100 becomes 200.
                    Assert.Equal(new BigInteger(200), (BigInteger)worth.Invoke(collector, new object[] { new BigInteger(100) }));
                    break;
            }
        }
        // randomFreetime ends at 2, matching the two free takes before the one that needs an ad.
        Assert.Equal(2, GameDataUtils.randomFreetime);

        // coming back with the buff running: MapRoot's serialized timeTextBuffSP is "" until its loop sets it
        PlayHost.Run("quit");
        // Standard error is captured over the reboot and its first second, so any exception text
        // written there fails the test. The finally puts the real stream back even if booting
        // throws.
        System.IO.StringWriter errors = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        System.Console.SetError(errors);
        try
        {
            GameHelper.Boot(prefs);
            PlayHost.Run("wait 1");
        }
        finally
        {
            System.Console.SetError(stderr);
        }
        Assert.DoesNotContain("Exception", errors.ToString());
        // One second after the reboot, the restored buff's timer text matches its duration again.
        Assert.Equal(GameDataUtils._AllBuffsList[3].duration.ToString(), GameHelper.Text("UIMainFactory/MultipleList/BuffView2/Time"));
    }

    [Fact]
    public void LuckyBallAppearsFadesAndItsPanelButtonsPay()
    {
        GameHelper.ReturningPlayer();
        string ball = "MapRoot/WorldBallList/BigProjectSpecific";
        // The lucky ball is absent at 58 s, present by 61 s and gone 15 s later. 180 s after that,
        // tapping its holder opens the luck panel with one of the random content labels as title.
        Engine.RunSeconds(58);
        Assert.False(GameHelper.Shown(ball + "/Ball"));
        Engine.RunSeconds(3);
        Assert.True(GameHelper.Shown(ball + "/Ball"));
        Engine.RunSeconds(15);
        Assert.False(GameHelper.Shown(ball + "/Ball"));
        Engine.RunSeconds(180);
        GameHelper.Tap(ball);
        Assert.False(GameHelper.Shown(ball + "/Ball"));
        Assert.Contains(GameHelper.Text("UILuck/Panel_Luck/Title"), GameDataUtils._randomContentText.Select(t => t.Lebel));
        GameHelper.Tap("UILuck/Panel_Luck/Button_Close");
        Engine.RunSeconds(1);

        // Looks up a luck entry by StrID, so each case below opens its panel directly instead of
        // waiting for a random one.
        RandomContentText Content(string id) => GameDataUtils._randomContentText.First(t => t.StrID == id);
        GameController._instance.OpenUILuck(Content("8Multi"));
        GameHelper.Tap("UILuck/Panel_Luck/Button");
        // 8Multi sets buff 0 to x8, shown as X8 after the panel has closed.
        Assert.Equal(8, GameDataUtils._AllBuffsList[0].Multi);
        Engine.RunSeconds(1);
        Assert.False(GameHelper.Shown("UILuck"));
        Assert.Equal("X8", GameHelper.Text("UIMainFactory/MultipleList/BuffView0/MultipleText"));
        GameController._instance.OpenUILuck(Content("FreeGem"));
        GameHelper.Tap("UILuck/Panel_Luck/Button");
        // FreeGem adds its GemCount to zero diamonds, and the top counter shows 20.
        Assert.Equal(GameDataUtils._randomContent.GemCount, GameDataUtils._currentDiamond);
        Assert.Equal("20", GameHelper.Text("UIMainFactory/UITop/TopPanle/GemCount/Panel_Count/Text_Count"));
        Engine.RunSeconds(1);

        // FreeMoney pays the per-second worth times 300, multiplied by 8 for ButtonNo, 5 for
        // Button and 1 for Button_Close. With a worth of 108 that is 259200, 162000 and 32400.
        BigInteger free = GameController._instance.caculateUnLuckType() * 300;
        GameDataUtils._currentDiamond = 25;
        string[] buttons = { "ButtonNo", "Button", "Button_Close" };
        int[] multi = { 8, 5, 1 };
        for (int i = 0; i < 3; i++)
        {
            BigInteger before = GameDataUtils._currentMoney;
            GameController._instance.OpenUILuck(Content("FreeMoney"));
            GameHelper.Tap("UILuck/Panel_Luck/" + buttons[i]);
            Assert.Equal(before + free * multi[i], GameDataUtils._currentMoney);
            Engine.RunSeconds(1);
        }
        // Diamonds fall from 25 to 5 over the three choices. The next test shows that ButtonNo
        // pays nothing with 19 diamonds.
        Assert.Equal(5f, GameDataUtils._currentDiamond);
    }

    [Fact]
    public void RatingPromptOpensAfterUnlocksAndEachAnswerDoesItsPart()
    {
        GameHelper.ReturningPlayer();
        // Money is set high enough that every vehicle bought below is affordable.
        GameDataUtils._currentMoney = new BigInteger("1000000000000000000000", 10);
        BuyVehicles(1);
        Assert.False(GameHelper.Shown("UIGuidedScore"));
        // The rating prompt is not shown right after the first unlock but is there after 121 s.
        // Closing it sets isGuidedScoreClose to 1.
        Engine.RunSeconds(121);
        GameHelper.Tap("UIGuidedScore/BG/Button_Close");
        Assert.False(GameHelper.Shown("UIGuidedScore"));
        Assert.Equal(1, GameDataUtils.isGuidedScoreClose);
        Engine.RunSeconds(1);

        // The unlock of vehicle 2 brings no prompt, while the unlock of vehicle 3 does.
        BuyVehicles(2);
        Assert.False(GameHelper.Shown("UIGuidedScore"));
        BuyVehicles(3);
        // One star fills its starF. Choosing next time raises isGuidedScoreClose to 2.
        GameHelper.Tap("UIGuidedScore/Panel_Scores/StarsList/stars (1)/starB");
        Assert.True(GameHelper.Shown("UIGuidedScore/Panel_Scores/StarsList/stars (1)/starF"));
        GameHelper.Tap("UIGuidedScore/Panel_Scores/Star4lest/Button_nexttime");
        Assert.Equal(2, GameDataUtils.isGuidedScoreClose);
        Engine.RunSeconds(1);

        BuyVehicles(4, 5);
        // Two stars and then Suggest open the send panel. Sending sets isHasGuidedScore and closes
        // the prompt.
        GameHelper.Tap("UIGuidedScore/Panel_Scores/StarsList/stars (2)/starB");
        GameHelper.Tap("UIGuidedScore/Panel_Scores/Star4lest/Button_Suggest");
        Assert.True(GameHelper.Shown("UIGuidedScore/Panel_Send"));
        GameHelper.Tap("UIGuidedScore/Panel_Send/Button_Send");
        Assert.True(GameDataUtils.isHasGuidedScore);
        Assert.False(GameHelper.Shown("UIGuidedScore"));
        Engine.RunSeconds(1);

        // The flag is cleared by hand so the prompt can open again for the four-star path. On that
        // path, Suggest opens _EvaluateUrl and isGuidedScoreClose stays 2.
        GameDataUtils.isHasGuidedScore = false;
        BuyVehicles(6, 7);
        GameHelper.Tap("UIGuidedScore/Panel_Scores/StarsList/stars (4)/starB");
        Assert.True(GameHelper.Shown("UIGuidedScore/Panel_Scores/Star4More"));
        GameHelper.Tap("UIGuidedScore/Panel_Scores/Star4More/Button_Suggest");
        Assert.Equal(GameDataUtils._EvaluateUrl, Application.LastOpenedURL);
        Assert.True(GameDataUtils.isHasGuidedScore);
        Assert.Equal(2, GameDataUtils.isGuidedScoreClose);
    }

    [Fact]
    public void LevelModeLevelsUpWhenExpIsFullAndOpensTheGatherReward()
    {
        GameHelper.ReturningPlayer();
        // Level mode hides the top panel, and its level-up button starts level 1.
        GameHelper.Tap("UIMainFactory/UITop/ButtonLevelMode");
        Assert.False(GameHelper.Shown("UIMainFactory/UITop/TopPanle"));
        GameHelper.Tap("UIMainFactory/UITop/UILevelUp/LevelUpbtn");
        Assert.Equal(1, GameDataUtils._currentLevel);
        // Runs up to 60 minutes of engine time in 60 s steps, stopping once exp reaches the level
        // maximum.
        for (int i = 0; i < 60 && GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp; i++)
        {
            Engine.RunSeconds(60);
        }
        Engine.RunSeconds(1);
        // The reward is read before the tap as per-second worth times 550. The gather panel shows
        // it through getUnitOnePointString with one decimal.
        BigInteger reward = GameController._instance.caculateUnLuckType() * 550;
        GameHelper.Tap("UIMainFactory/UITop/UILevelUp/LevelUpbtn");
        Assert.Equal(2, GameDataUtils._currentLevel);
        Assert.Equal("LEVEL 2", GameHelper.Text("UIMainFactory/UITop/UILevelUp/Text_CurrentLevel"));
        Assert.Equal(new BigInteger(0), GameDataUtils._currentExp);
        Engine.RunSeconds(1);
        Assert.Equal(GameDataUtils.getUnitOnePointString(reward, 1), GameHelper.Text("UIGather/Panel_Gather/Money"));
    }

    /// <summary>
    /// Both worth and cost are multiplied ten times by vehicle 0's factors truncated to int, so a
    /// factor of 2 gives 1024 times the base. The panel opens with the current worth, that sell
    /// value and that cost.
    /// </summary>
    static void OpenLevelUpgrade(out BigInteger sell, out BigInteger cost)
    {
        CurrentBallData curr = GameDataUtils._currentBallDatas[0];
        WorldBallData info = GameDataUtils._worldBallDatas[0];
        sell = curr.WorthBase;
        cost = curr.CostBase;
        for (int i = 0; i < 10; i++)
        {
            sell = GameDataUtils.MultiplyBigInteger(sell, new BigInteger((int)info.WorthFactor));
            cost = GameDataUtils.MultiplyBigInteger(cost, new BigInteger((int)info.CostFactor));
        }
        GameController._instance.OpenUILevelUpgrade(0, curr.WorthBase, sell, cost);
    }

    [Fact]
    public void LevelUpgradeOfferAppliesTenLevelsByAdOrDiamondsAndCloseLeavesIt()
    {
        GameHelper.ReturningPlayer();
        string p = "UILevelUpgrade/Panel_Select/";
        OpenLevelUpgrade(out BigInteger sell, out BigInteger cost);
        BigInteger worth = GameDataUtils._currentBallDatas[0].WorthBase;
        // Close leaves the worth as it was. The ad button sets the worth to the ten-level value,
        // and the panel is gone two seconds later.
        GameHelper.Tap(p + "CloseButton");
        Assert.False(GameHelper.Shown("UILevelUpgrade"));
        Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);

        OpenLevelUpgrade(out sell, out cost);
        GameHelper.Tap(p + "ADSButton");
        Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
        Engine.RunSeconds(2);
        Assert.False(GameHelper.Shown("UILevelUpgrade"));

        // The diamond button costs 10, so 12 becomes 2, and both worth and cost move to the
        // ten-level values.
        GameDataUtils._currentDiamond = 12;
        OpenLevelUpgrade(out sell, out cost);
        GameHelper.Tap(p + "DiamondButton");
        Assert.Equal(2f, GameDataUtils._currentDiamond);
        Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
        Assert.Equal(cost, GameDataUtils._currentBallDatas[0].CostBase);
    }

    [Fact]
    public void NotEnoughDiamondsLeavesTheDiamondButtonsShut()
    {
        GameHelper.ReturningPlayer();
        // With 9 diamonds the diamond button changes nothing. With 19 diamonds, the FreeMoney
        // ButtonNo choice pays no money and spends no diamonds.
        GameDataUtils._currentDiamond = 9;
        OpenLevelUpgrade(out _, out _);
        BigInteger worth = GameDataUtils._currentBallDatas[0].WorthBase;
        GameHelper.Tap("UILevelUpgrade/Panel_Select/DiamondButton");
        Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);
        Assert.Equal(9f, GameDataUtils._currentDiamond);
        GameHelper.Tap("UILevelUpgrade/Panel_Select/CloseButton");

        GameDataUtils._currentDiamond = 19;
        BigInteger money = GameDataUtils._currentMoney;
        GameController._instance.OpenUILuck(GameDataUtils._randomContentText.First(t => t.StrID == "FreeMoney"));
        GameHelper.Tap("UILuck/Panel_Luck/ButtonNo");
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.Equal(19f, GameDataUtils._currentDiamond);
    }

    [Fact]
    public void AnUnpaidGiftGrantsNothing()
    {
        GameHelper.ReturningPlayer();
        BuyVehicles(1);
        Engine.RunSeconds(1);
        GameHelper.Tap("UIMainFactory/GameGift");
        // Without PayNextPurchase the purchase is unpaid: no flag, no diamonds and no buff are
        // granted. The gift panel stays open and no gather panel appears.
        GameHelper.Tap("UIGameGift/Panel_Gift/Button_Buy");
        Assert.False(GameDataUtils.hasGoneGift);
        Assert.Equal(0f, GameDataUtils._currentDiamond);
        Assert.Equal(0, GameDataUtils._AllBuffsList[1].Multi);
        Assert.True(GameHelper.Shown("UIGameGift"));
        Assert.False(GameHelper.Shown("UIGather"));
    }

    [Fact]
    public void WithNoVideoReadyTheAdButtonsGiveNothing()
    {
        GameHelper.ReturningPlayer();
        // With no video ready, the dashboard ad, the 4Multi luck choice and the upgrade ad each
        // grant nothing. The flag is set back in finally even if an assertion fails.
        _SDK.AdService.VideoReady = false;
        try
        {
            GameHelper.Tap("UIMainFactory/Dashboard");
            GameHelper.Tap("UIDashboard/Panel_Dashboard/Button_ADS");
            Assert.Equal(0, GameDataUtils._AllBuffsList[2].mlevel);
            GameHelper.Tap("UIDashboard/Panel_Dashboard/Button_Close");

            GameController._instance.OpenUILuck(GameDataUtils._randomContentText.First(t => t.StrID == "4Multi"));
            GameHelper.Tap("UILuck/Panel_Luck/Button");
            Assert.Equal(0, GameDataUtils._AllBuffsList[0].Multi);
            GameHelper.Tap("UILuck/Panel_Luck/Button_Close");
            Engine.RunSeconds(1);

            OpenLevelUpgrade(out _, out _);
            // The upgrade's ad button reads Loading while no video is ready.
            Assert.Equal("Loading", GameHelper.Text("UILevelUpgrade/Panel_Select/ADSButton/com/Text"));
            BigInteger worth = GameDataUtils._currentBallDatas[0].WorthBase;
            GameHelper.Tap("UILevelUpgrade/Panel_Select/ADSButton");
            Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);
            GameHelper.Tap("UILevelUpgrade/Panel_Select/CloseButton");

            // the collect panel waits for a video, then offers what its button pays: x2
            Engine.RunSeconds(15);
            GameHelper.Tap("UIMainFactory/UITop/TopPanle/Button_Collect");
            Assert.Equal("Loading...", GameHelper.Text("UIGather/Panel_Gather/Button_Double/com/Text"));
            // Once a video is ready, the label changes within 0.2 s of engine time.
            _SDK.AdService.VideoReady = true;
            Engine.RunSeconds(0.2f);
            Assert.Equal("Gather X2", GameHelper.Text("UIGather/Panel_Gather/Button_Double/com/Text"));
        }
        finally
        {
            _SDK.AdService.VideoReady = true;
        }
    }
}
