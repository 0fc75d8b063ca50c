/*
 * Covers saving and restoring through PlayerPrefs files: the first run's guidance and what it
 * saves, and a full quit and reboot on the same file. It also covers offline earnings after time
 * away, coming back from pause, the signature check, and quitting mid-guidance. Each restart is
 * GameHelper.Boot on the prefs path returned earlier, so the second run reads what the first one
 * saved. Time away is faked by AwayFor, which rewrites the stored save time between quit and the
 * next boot.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first start and its guidance, save and restore, offline earnings, the signature check.
public class SaveJobsTests
{
    const string Tabs = "UIMainFactory/UIRL/CommodityPanelGroup/";
    const string Collect = "UIMainFactory/UITop/TopPanle/Button_Collect/Text_Collet";

    static string Run(string command)
    {
        return PlayHost.Run(command);
    }

    /// <summary>Between two runs: the last save of the time is the given seconds ago.</summary>
    static void AwayFor(long seconds)
    {
        // Stores TimeHelper.ConvertDateTimeInt of now, less the given seconds. It must run after
        // quit and before Boot, so the reboot measures that gap as timeD_value.
        PlayerPrefs.SetString("GatherImdex", (TimeHelper.ConvertDateTimeInt(DateTime.Now) - seconds).ToString());
    }

    [Fact]
    public void ANewPlayerLoadsRunsTheGuidanceAndIsSaved()
    {
        GameHelper.Boot();
        // Right after boot, the loading screen's image is fully opaque to three decimals.
        Assert.Equal(1f, GameObject.Find("LoadingScene/Image").GetComponent<Image>().color.a, 3);
        Assert.True(GameDataUtils.IsinGuidance);

        Run("tap UIGuidanceMask");          // the Vehicle tab
        Run("wait 1");
        Run("tap UIGuidanceMask");          // the first vehicle's button unlocks it
        Assert.False(GameDataUtils._ballOptionData[0].isLock);
        // Unlocking the first vehicle costs 1000, so 200000 becomes 199000.
        Assert.Equal("199000", GameDataUtils._currentMoney.ToString());
        // the mask is closed: the finger points at the car in the world, tappable after 6 s
        Assert.Null(GameObject.Find("UIGuidanceMask"));
        // A tap before 6 s leaves guidancethreePoint unset, while a tap after 7 s sets it.
        Run("tap PoolManager/ProductsBall");
        Assert.False(GameController._instance._mapRoot.guidancethreePoint);
        Run("wait 7");
        Run("tap PoolManager/ProductsBall");
        Assert.True(GameController._instance._mapRoot.guidancethreePoint);
        Run("wait 1");
        Run("tap UIGuidanceMask");          // the collect button
        Assert.NotNull(GameObject.Find("UIGather/Panel_Gather/Button_Gather"));
        Run("wait 1");
        Run("tap UIGuidanceMask");          // Gather
        Run("wait 1");

        Assert.False(GameDataUtils.IsinGuidance);
        Assert.Null(GameObject.Find("UIGuidanceMask"));
        Assert.Null(GameObject.Find("UIGather"));
        // The guided gather pays 108, giving 199108, and the money waiting to collect keeps
        // growing afterwards.
        Assert.Equal("199108", GameDataUtils._currentMoney.ToString());
        BigInteger collected = GameDataUtils._collectMoney;
        Run("wait 20");
        Assert.True(GameDataUtils._collectMoney > collected);
        // Pause writes the save. UserData holds the money as a string, and LevelData starts with
        // vehicle 0 unlocked at level price 108.
        Run("pause");
        Assert.Contains("\"_currentMoney\":\"199108\"", PlayerPrefs.GetString("UserData"));
        Assert.StartsWith("[{\"_indexID\":0,\"_mlebelPrice\":\"108\",\"_mlebelBtntext\":\"1150\",\"_mPromotionLevel\":0,\"isNeedGery\":false,\"isLock\":false",
            PlayerPrefs.GetString("LevelData"));
    }

    [Fact]
    public void QuitSavesAndTheNextRunRestoresEverything()
    {
        string prefs = GameHelper.ReturningPlayer();
        // Ten minutes of earnings pay for an achievement claim, two vehicle buys, an upgrade, the
        // dashboard ad and a switch of language to FR.
        Run("wait 600");
        Run("tap UIMainFactory/Achievements");
        Run("tap UIAchievements/Scroll View/Viewport/Content/Item0/Button_Gather");
        Run("tap UIAchievements/Panel/Button_Close/Image");
        Run("tap " + Tabs + "Vehicle/Button_Settings");
        Run("tap " + Tabs + "Vehicle/Panel_Settings/Viewport/Content/Item1/Button_Buy");
        Run("tap " + Tabs + "Vehicle/Panel_Settings/Viewport/Content/Item0/Button_Buy");
        Run("tap " + Tabs + "Vehicle/Button_TurnBack");
        Run("tap " + Tabs + "Upgrades/Button_Settings");
        Run("tap " + Tabs + "Upgrades/Panel_Settings/Viewport/Content/Item0/Button_Buy");
        Run("tap " + Tabs + "Upgrades/Button_TurnBack");
        Run("tap UIMainFactory/Dashboard");
        Run("tap UIDashboard/Panel_Dashboard/Button_ADS");
        Run("tap UIDashboard/Panel_Dashboard/Button_Close");
        Run("tap UIMainFactory/UITop/TopPanle/Button_Setting");
        Run("tap UI_SettingPlane/Panel_Setting/Button_Language");
        Run("tap UI_SettingPlane/Panel_Language/SelectArea/FR");
        Run("tap UI_SettingPlane/Button_Close");
        Run("wait 1");

        // State is recorded before quit and compared after the reboot. The collect label reads
        // Collecter in both runs.
        string money = GameDataUtils._currentMoney.ToString();
        Assert.Equal(5f, GameDataUtils._currentDiamond);
        Assert.Equal(1, GameDataUtils._currentAchievementsDatas[0]._mLevel);
        Assert.Equal(1, GameDataUtils._PartsOptionData[0]._mPromotionLevel);
        Assert.False(GameDataUtils._ballOptionData[1].isLock);
        string vehicle0 = GameDataUtils._ballOptionData[0]._mlebelPrice.ToString();
        Assert.NotEqual("108", vehicle0);
        long buff = GameDataUtils._AllBuffsList[2].duration;
        Assert.Equal("CashX2", GameDataUtils._AllBuffsList[2].StrID);
        Assert.Equal("Collecter", GameHelper.Text(Collect));
        Run("quit");

        GameHelper.Boot(prefs);
        Assert.False(GameDataUtils.IsinGuidance);
        Assert.Null(GameObject.Find("UIGuidanceMask"));
        Assert.Equal(money, GameDataUtils._currentMoney.ToString());
        Assert.Equal(5f, GameDataUtils._currentDiamond);
        Assert.Equal(1, GameDataUtils._currentAchievementsDatas[0]._mLevel);
        Assert.Equal(1, GameDataUtils._PartsOptionData[0]._mPromotionLevel);
        // Upgrade item 0 at level 1 shows 150%.
        Assert.Equal("150%", GameHelper.Text(Tabs + "Upgrades/Panel_Settings/Viewport/Content/Item0/LebelScend"));
        Assert.False(GameDataUtils._ballOptionData[1].isLock);
        Assert.Equal(vehicle0, GameDataUtils._ballOptionData[0]._mlebelPrice.ToString());
        Assert.Equal("CashX2", GameDataUtils._AllBuffsList[2].StrID);
        // The buff's duration may lose up to 3 s across quit and boot.
        Assert.InRange(GameDataUtils._AllBuffsList[2].duration, buff - 3, buff);
        Assert.Equal("FR", GameDataUtils.CurrentLanguage);
        Assert.Equal("Collecter", GameHelper.Text(Collect));
    }

    [Fact]
    public void TimeAwayPaysOfflineEarningsAndShortensBuffs()
    {
        string prefs = GameHelper.ReturningPlayer();
        Run("tap UIMainFactory/Dashboard");
        Run("tap UIDashboard/Panel_Dashboard/Button_ADS");
        Run("tap UIDashboard/Panel_Dashboard/Button_Close");
        Run("tap " + Tabs + "Boost/Button_Settings");
        Run("tap " + Tabs + "Boost/Panel_Settings/Viewport/Content/Item0/Button_Buy");
        Run("tap UIGather/Panel_Gather/Button_GatherFastOnly");
        Run("wait 1");
        Run("quit");
        // Buff duration and fast-cash cool-down are read after quit and before the faked 100 s
        // away.
        long buff = GameDataUtils._AllBuffsList[2].duration;
        long cd = GameDataUtils.FastCashCD;
        Assert.True(cd > 7000);
        AwayFor(100);

        GameHelper.Boot(prefs);
        long away = GameDataUtils.timeD_value;
        Assert.InRange(away, 100, 101);
        // the buff and cool-down lose the time away (then their loops count the first second)
        Assert.Equal(buff - away - 1, GameDataUtils._AllBuffsList[2].duration);
        Assert.Equal(cd - away - 1, GameDataUtils.FastCashCD);
        // The gather panel opens with offline earnings and an x5 double choice.
        Assert.Equal("Offline earnings", GameHelper.Text("UIGather/Panel_Gather/Text"));
        Assert.Equal("Gather X5", GameHelper.Text("UIGather/Panel_Gather/Button_Double/com/Text"));
        BigInteger worth = GameController._instance.caculateUnLuckType();
        Assert.Equal("108", worth.ToString());
        BigInteger before = GameDataUtils._currentMoney;
        Run("tap UIGather/Panel_Gather/Button_Gather");
        Run("wait 1");
        // Gather pays worth times away times 2, so a 100 s gap pays 108 × 100 × 2 = 21600. The
        // background test below, with no buff or boost bought, pays without the 2.
        Assert.Equal((before + worth * away * 2).ToString(), GameDataUtils._currentMoney.ToString());
        Assert.Null(GameObject.Find("UIGather"));
        Run("quit");
        AwayFor(50);

        GameHelper.Boot(prefs);
        away = GameDataUtils.timeD_value;
        before = GameDataUtils._currentMoney;
        // The second absence is 50 s, and Button_Double pays five times what plain gather would.
        Run("tap UIGather/Panel_Gather/Button_Double");
        Run("wait 1");
        Assert.Equal((before + worth * away * 2 * 5).ToString(), GameDataUtils._currentMoney.ToString());
    }

    [Fact]
    public void ComingBackFromTheBackgroundPaysTheTimeAway()
    {
        GameHelper.ReturningPlayer();
        // A pause with no time passing opens no panel. A pause of 10 gives about 10 s away and
        // offline earnings of 108 per second.
        Assert.Equal("paused 0 s and resumed", Run("pause"));
        Assert.Null(GameObject.Find("UIGather"));
        Run("pause 10");
        long away = GameDataUtils.timeD_value;
        Assert.InRange(away, 10, 11);
        Assert.Equal("Offline earnings", GameHelper.Text("UIGather/Panel_Gather/Text"));
        BigInteger before = GameDataUtils._currentMoney;
        Run("tap UIGather/Panel_Gather/Button_Gather");
        Run("wait 1");
        Assert.Equal((before + new BigInteger(108) * away).ToString(), GameDataUtils._currentMoney.ToString());
    }

    [Fact]
    public void OffTheDeviceTheSignatureCheckRefusesAnalyticsAndTheGameRunsOn()
    {
        _SDK.AnalyticsService.Events.Clear();
        // Events are cleared first so that only this run's events count. ComPare is false here,
        // and the game still earns while no analytics event is recorded.
        Assert.False(EndGame.ComPare());
        GameHelper.ReturningPlayer();
        Run("tap UIMainFactory/Dashboard");
        Run("tap UIDashboard/Panel_Dashboard/Button_ADS");
        Run("tap UIDashboard/Panel_Dashboard/Button_Close");
        Run("wait 10");
        Run("tap UIMainFactory/UITop/TopPanle/Button_Collect");
        Run("tap UIGather/Panel_Gather/Button_Gather");
        Run("pause");
        Run("wait 10");
        Assert.True(GameDataUtils._currentMoney > 199000);
        Assert.True(GameDataUtils._collectMoney > 0);
        Assert.Empty(_SDK.AnalyticsService.Events);
    }

    [Fact]
    public void OfflineRulesUnderTenSecondsNoPanelTheDayIsTheCapAndX5NeedsAVideo()
    {
        string prefs = GameHelper.ReturningPlayer();
        Run("quit");
        // Fewer than ten seconds away opens no gather panel.
        AwayFor(5);
        GameHelper.Boot(prefs);
        Assert.InRange(GameDataUtils.timeD_value, 5, 6);
        Assert.Null(GameObject.Find("UIGather"));
        Run("quit");

        AwayFor(200000);
        _SDK.AdService.VideoReady = false;
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The German culture formats the amount with a decimal comma. Both the culture and the
        // video flag are restored in finally.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameHelper.Boot(prefs);
            Run("wait 1.1"); // 数字动画结束：9.3M 在德语设备上是 9,3M
            Assert.Equal("9,3M", GameHelper.Text("UIGather/Panel_Gather/Money"));
            BigInteger before = GameDataUtils._currentMoney;
            Run("tap UIGather/Panel_Gather/Button_Double");
            Assert.Equal(before.ToString(), GameDataUtils._currentMoney.ToString());
            Assert.Equal("Loading...", GameHelper.Text("UIGather/Panel_Gather/Button_Double/com/Text"));
            Run("tap UIGather/Panel_Gather/Button_Gather");
            // 200000 s away is capped at one day, so 108 × 86400 = 9331200, shown as 9,3M. With no
            // video the x5 button pays nothing and reads Loading..., while plain gather still
            // pays.
            Assert.Equal((before + new BigInteger(108) * 86400).ToString(), GameDataUtils._currentMoney.ToString());
        }
        finally
        {
            _SDK.AdService.VideoReady = true;
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void QuittingInTheGuidanceSavesNothingAndTheGuidanceStartsAgain()
    {
        // Quitting after the unlock but inside the guidance saves nothing. The reboot therefore
        // restarts the guidance with vehicle 0 locked and 200.0K money.
        string prefs = GameHelper.Boot();
        Run("tap UIGuidanceMask");
        Run("wait 1");
        Run("tap UIGuidanceMask");
        Assert.False(GameDataUtils._ballOptionData[0].isLock);
        Run("quit");

        GameHelper.Boot(prefs);
        Assert.True(GameDataUtils.IsinGuidance);
        Assert.NotNull(GameObject.Find("UIGuidanceMask"));
        Assert.True(GameDataUtils._ballOptionData[0].isLock);
        Assert.Equal("200.0K", GameHelper.Text("UIMainFactory/UITop/TopPanle/Text_CurrentMoney"));
    }
}
