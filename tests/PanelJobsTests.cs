using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Issue 4, jobs 9-16: achievements, dashboard, daily gift, random special buff, lucky ball, rating prompt, level mode,
// level-upgrade offer; each played as a returning player through the Play host.
public class PanelJobsTests
{
    const string Vehicle = "UIMainFactory/UIRL/CommodityPanelGroup/Vehicle";

    static void Tap(string path)
    {
        Assert.Equal("tapped " + path, PlayHost.Run("tap " + path));
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    static void BuyVehicles(params int[] items)
    {
        Tap(Vehicle + "/Button_Settings");
        foreach (int i in items)
        {
            Tap(Vehicle + "/Panel_Settings/Viewport/Content/Item" + i + "/Button_Buy");
        }
        Tap(Vehicle + "/Button_TurnBack");
    }

    [Fact]
    public void AchievementsListSixAndAReachedOneIsClaimedForItsDiamonds()
    {
        GameHelper.ReturningPlayer();
        for (int i = 0; i < 10; i++)
        {
            while (GameDataUtils._collectMoney <= 0)
            {
                Engine.RunSeconds(1);
            }
            Engine.RunSeconds(1);
            Tap("UIMainFactory/UITop/TopPanle/Button_Collect");
            Tap("UIGather/Panel_Gather/Button_Gather");
            Engine.RunSeconds(1);
        }
        Tap("UIMainFactory/Achievements");
        string item = "UIAchievements/Scroll View/Viewport/Content/Item";
        Assert.Equal(6, Enumerable.Range(0, 7).Count(i => Shown(item + i + "/Progress")));
        Assert.Equal("Collections", GameHelper.Text(item + "2/Lebel"));
        Assert.Equal("10/10", GameHelper.Text(item + "2/Progress"));
        Tap(item + "2/Button_Gather");
        Assert.Equal(5f, GameDataUtils._currentDiamond);
        Assert.Equal("10/50", GameHelper.Text(item + "2/Progress"));
        Assert.Equal("x10", GameHelper.Text(item + "2/Reward/Text"));
        Assert.False(Shown(item + "2/Button_Gather"));
    }

    [Fact]
    public void DashboardAdRaisesTheLevelTheNeedleAndTheTime()
    {
        GameHelper.ReturningPlayer();
        Tap("UIMainFactory/Dashboard");
        string p = "UIDashboard/Panel_Dashboard/";
        Transform needle = GameObject.Find(p + "NeedleParent").transform;
        Assert.Equal("PRICEx2", GameHelper.Text(p + "Multiple"));
        Assert.Equal("", GameHelper.Text(p + "Time"));
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 78f)), needle.localRotation);
        Tap(p + "Button_ADS");
        long first = GameDataUtils._AllBuffsList[2].duration;
        Assert.Equal(1, GameDataUtils._AllBuffsList[2].mlevel);
        Assert.True(first > 0);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 42.5f)), needle.localRotation);
        Assert.Matches(@"^\d+:\d+:\d+$", GameHelper.Text(p + "Time"));
        Tap(p + "Button_ADS");
        Assert.Equal(2, GameDataUtils._AllBuffsList[2].mlevel);
        Assert.True(GameDataUtils._AllBuffsList[2].duration > first);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 0f)), needle.localRotation);
        Tap(p + "Button_Close");
        Assert.False(Shown("UIDashboard"));
        Assert.Equal("PRICEx2", GameHelper.Text("UIMainFactory/Dashboard/Window2/Text"));
    }

    [Fact]
    public void DailyGiftShowsWithTwoVehiclesAndAPaidPurchaseGrantsIt()
    {
        GameHelper.ReturningPlayer();
        Assert.False(Shown("UIMainFactory/GameGift"));
        BuyVehicles(1);
        Engine.RunSeconds(1);
        Tap("UIMainFactory/GameGift");
        string p = "UIGameGift/Panel_Gift/";
        Assert.Equal("x600", GameHelper.Text(p + "GemNumb"));
        Assert.Equal("x3", GameHelper.Text(p + "Boost"));
        Assert.Matches(@"^\d+:\d+:\d+$", GameHelper.Text(p + "Time"));
        Store.PayNextPurchase();
        Tap(p + "Button_Buy");
        Assert.True(GameDataUtils.hasGoneGift);
        Assert.Equal(600f, GameDataUtils._currentDiamond);
        Assert.Equal(3, GameDataUtils._AllBuffsList[1].Multi);
        Assert.False(Shown("UIGameGift"));
        Assert.NotEqual("", GameHelper.Text("UIGather/Panel_Gather/Money"));
    }

    [Fact]
    public void RandomSpecialBuffIsFreeTwiceThenAfterAnAdAndTakesEffect()
    {
        GameHelper.ReturningPlayer();
        Random.InitState(3); // with this seed the three takes are Firepower, RareMetals and Bomb
        MethodInfo worth = typeof(BallsCollector).GetMethod("WorthWithBuffs", BindingFlags.Instance | BindingFlags.NonPublic);
        BallsCollector collector = GameController._instance._mapRoot.transform.Find("GarbageCollect").GetComponent<BallsCollector>();
        for (int k = 0; k < 3; k++)
        {
            Engine.RunSeconds(k == 0 ? 62 : 180);
            Tap("UIMainFactory/RandomEventSP");
            Assert.NotEqual("", GameHelper.Text("UI_RandomEventSP/Panel_RandomEvent/Title"));
            Tap("UI_RandomEventSP/Panel_RandomEvent/Button");
            BaseBuff buff = GameDataUtils._AllBuffsList[3];
            Assert.True(buff.duration > 0);
            Assert.Equal(buff.duration.ToString(), GameHelper.Text("UIMainFactory/MultipleList/BuffView2/Time"));
            switch (buff.StrID)
            {
                case "Firepower":
                    Assert.Equal(2f, Time.timeScale);
                    break;
                case "Bomb":
                    Assert.Equal(System.Math.Max(0.5f, GameDataUtils._currentPartDatas[0]._mPartData * 0.2f), GameDataUtils.LoopCreateBallTime);
                    break;
                default:
                    Assert.Equal("RareMetals", buff.StrID);
                    Assert.Equal(new BigInteger(200), (BigInteger)worth.Invoke(collector, new object[] { new BigInteger(100) }));
                    break;
            }
        }
        Assert.Equal(2, GameDataUtils.randomFreetime);
    }

    [Fact]
    public void LuckyBallAppearsFadesAndItsPanelButtonsPay()
    {
        GameHelper.ReturningPlayer();
        string ball = "MapRoot/WorldBallList/BigProjectSpecific";
        Engine.RunSeconds(58);
        Assert.False(Shown(ball + "/Ball"));
        Engine.RunSeconds(3);
        Assert.True(Shown(ball + "/Ball"));
        Engine.RunSeconds(15);
        Assert.False(Shown(ball + "/Ball"));
        Engine.RunSeconds(180);
        Tap(ball);
        Assert.False(Shown(ball + "/Ball"));
        Assert.Contains(GameHelper.Text("UILuck/Panel_Luck/Title"), GameDataUtils._randomContentText.Select(t => t.Lebel));
        Tap("UILuck/Panel_Luck/Button_Close");
        Engine.RunSeconds(1);

        RandomContentText Content(string id) => GameDataUtils._randomContentText.First(t => t.StrID == id);
        GameController._instance.OpenUILuck(Content("8Multi"));
        Tap("UILuck/Panel_Luck/Button");
        Assert.Equal(8, GameDataUtils._AllBuffsList[0].Multi);
        Engine.RunSeconds(1);
        Assert.False(Shown("UILuck"));
        Assert.Equal("X8", GameHelper.Text("UIMainFactory/MultipleList/BuffView0/MultipleText"));

        BigInteger free = GameController._instance.caculateUnLuckType() * 300;
        GameDataUtils._currentDiamond = 25;
        string[] buttons = { "ButtonNo", "Button", "Button_Close" };
        int[] multi = { 8, 5, 1 };
        for (int i = 0; i < 3; i++)
        {
            BigInteger before = GameDataUtils._currentMoney;
            GameController._instance.OpenUILuck(Content("FreeMoney"));
            Tap("UILuck/Panel_Luck/" + buttons[i]);
            Assert.Equal(before + free * multi[i], GameDataUtils._currentMoney);
            Engine.RunSeconds(1);
        }
        Assert.Equal(5f, GameDataUtils._currentDiamond);
    }

    [Fact]
    public void RatingPromptOpensAfterUnlocksAndEachAnswerDoesItsPart()
    {
        GameHelper.ReturningPlayer();
        GameDataUtils._currentMoney = new BigInteger("1000000000000000000000", 10);
        BuyVehicles(1);
        Assert.False(Shown("UIGuidedScore"));
        Engine.RunSeconds(121);
        Tap("UIGuidedScore/BG/Button_Close");
        Assert.False(Shown("UIGuidedScore"));
        Assert.Equal(1, GameDataUtils.isGuidedScoreClose);
        Engine.RunSeconds(1);

        BuyVehicles(2);
        Assert.False(Shown("UIGuidedScore"));
        BuyVehicles(3);
        Tap("UIGuidedScore/Panel_Scores/StarsList/stars (1)/starB");
        Assert.True(Shown("UIGuidedScore/Panel_Scores/StarsList/stars (1)/starF"));
        Tap("UIGuidedScore/Panel_Scores/Star4lest/Button_nexttime");
        Assert.Equal(2, GameDataUtils.isGuidedScoreClose);
        Engine.RunSeconds(1);

        BuyVehicles(4, 5);
        Tap("UIGuidedScore/Panel_Scores/StarsList/stars (2)/starB");
        Tap("UIGuidedScore/Panel_Scores/Star4lest/Button_Suggest");
        Assert.True(Shown("UIGuidedScore/Panel_Send"));
        Tap("UIGuidedScore/Panel_Send/Button_Send");
        Assert.True(GameDataUtils.isHasGuidedScore);
        Assert.False(Shown("UIGuidedScore"));
        Engine.RunSeconds(1);

        GameDataUtils.isHasGuidedScore = false;
        BuyVehicles(6, 7);
        Tap("UIGuidedScore/Panel_Scores/StarsList/stars (4)/starB");
        Assert.True(Shown("UIGuidedScore/Panel_Scores/Star4More"));
        Tap("UIGuidedScore/Panel_Scores/Star4More/Button_Suggest");
        Assert.Equal(GameDataUtils._EvaluateUrl, Application.LastOpenedURL);
        Assert.True(GameDataUtils.isHasGuidedScore);
        Assert.Equal(2, GameDataUtils.isGuidedScoreClose);
    }

    [Fact]
    public void LevelModeLevelsUpWhenExpIsFullAndOpensTheGatherReward()
    {
        GameHelper.ReturningPlayer();
        Tap("UIMainFactory/UITop/ButtonLevelMode");
        Assert.False(Shown("UIMainFactory/UITop/TopPanle"));
        Tap("UIMainFactory/UITop/UILevelUp/LevelUpbtn");
        Assert.Equal(1, GameDataUtils._currentLevel);
        for (int i = 0; i < 60 && GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp; i++)
        {
            Engine.RunSeconds(60);
        }
        Engine.RunSeconds(1);
        BigInteger reward = GameController._instance.caculateUnLuckType() * 550;
        Tap("UIMainFactory/UITop/UILevelUp/LevelUpbtn");
        Assert.Equal(2, GameDataUtils._currentLevel);
        Assert.Equal("LEVEL 2", GameHelper.Text("UIMainFactory/UITop/UILevelUp/Text_CurrentLevel"));
        Assert.Equal(new BigInteger(0), GameDataUtils._currentExp);
        Engine.RunSeconds(1);
        Assert.Equal(GameDataUtils.getUnitOnePointString(reward, 1), GameHelper.Text("UIGather/Panel_Gather/Money"));
    }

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
        Tap(p + "CloseButton");
        Assert.False(Shown("UILevelUpgrade"));
        Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);

        OpenLevelUpgrade(out sell, out cost);
        Tap(p + "ADSButton");
        Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
        Engine.RunSeconds(2);
        Assert.False(Shown("UILevelUpgrade"));

        GameDataUtils._currentDiamond = 12;
        OpenLevelUpgrade(out sell, out cost);
        Tap(p + "DiamondButton");
        Assert.Equal(2f, GameDataUtils._currentDiamond);
        Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
        Assert.Equal(cost, GameDataUtils._currentBallDatas[0].CostBase);
    }

    [Fact]
    public void NotEnoughDiamondsLeavesTheDiamondButtonsShut()
    {
        GameHelper.ReturningPlayer();
        GameDataUtils._currentDiamond = 9;
        OpenLevelUpgrade(out _, out _);
        BigInteger worth = GameDataUtils._currentBallDatas[0].WorthBase;
        Tap("UILevelUpgrade/Panel_Select/DiamondButton");
        Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);
        Assert.Equal(9f, GameDataUtils._currentDiamond);
        Tap("UILevelUpgrade/Panel_Select/CloseButton");

        GameDataUtils._currentDiamond = 19;
        BigInteger money = GameDataUtils._currentMoney;
        GameController._instance.OpenUILuck(GameDataUtils._randomContentText.First(t => t.StrID == "FreeMoney"));
        Tap("UILuck/Panel_Luck/ButtonNo");
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.Equal(19f, GameDataUtils._currentDiamond);
    }

    [Fact]
    public void AnUnpaidGiftGrantsNothing()
    {
        GameHelper.ReturningPlayer();
        BuyVehicles(1);
        Engine.RunSeconds(1);
        Tap("UIMainFactory/GameGift");
        Tap("UIGameGift/Panel_Gift/Button_Buy");
        Assert.False(GameDataUtils.hasGoneGift);
        Assert.Equal(0f, GameDataUtils._currentDiamond);
        Assert.Equal(0, GameDataUtils._AllBuffsList[1].Multi);
        Assert.True(Shown("UIGameGift"));
        Assert.False(Shown("UIGather"));
    }

    [Fact]
    public void WithNoVideoReadyTheAdButtonsGiveNothing()
    {
        GameHelper.ReturningPlayer();
        _SDK.AdService.VideoReady = false;
        try
        {
            Tap("UIMainFactory/Dashboard");
            Tap("UIDashboard/Panel_Dashboard/Button_ADS");
            Assert.Equal(0, GameDataUtils._AllBuffsList[2].mlevel);
            Tap("UIDashboard/Panel_Dashboard/Button_Close");

            GameController._instance.OpenUILuck(GameDataUtils._randomContentText.First(t => t.StrID == "4Multi"));
            Tap("UILuck/Panel_Luck/Button");
            Assert.Equal(0, GameDataUtils._AllBuffsList[0].Multi);
            Tap("UILuck/Panel_Luck/Button_Close");
            Engine.RunSeconds(1);

            OpenLevelUpgrade(out _, out _);
            Assert.Equal("Loading", GameHelper.Text("UILevelUpgrade/Panel_Select/ADSButton/com/Text"));
            BigInteger worth = GameDataUtils._currentBallDatas[0].WorthBase;
            Tap("UILevelUpgrade/Panel_Select/ADSButton");
            Assert.Equal(worth, GameDataUtils._currentBallDatas[0].WorthBase);
            Tap("UILevelUpgrade/Panel_Select/CloseButton");
        }
        finally
        {
            _SDK.AdService.VideoReady = true;
        }
    }
}
