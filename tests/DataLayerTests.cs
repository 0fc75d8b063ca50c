/*
 * xUnit tests of the game's data layer. They cover a load and save round trip through DBManager
 * and PlayerPrefs, BigInteger arithmetic, the thousand-based number rules and unit texts,
 * LogicScheduler timing and keys, event dispatch under two names, the signature check and the
 * purchase flow. Tests that create game objects or use the event monitor first call
 * GameHelper.ResetStatics.
 */
using System.Collections.Generic;
using System.Globalization;
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The data layer: loading and saving through DBManager, and the rules the jobs rest on.
public class DataLayerTests
{
    /// <summary>
    /// Each call resets statics, points PlayerPrefs at the given file and adds a DBManager to a new
    /// object. Calling it twice with one file makes the second load read what the first saved.
    /// </summary>
    static DBManager NewDBManager(string prefsFile)
    {
        GameHelper.ResetStatics();
        PlayerPrefs.FilePath = prefsFile;
        return new GameObject("SDKSupervisorDemo").AddComponent<DBManager>();
    }

    [Fact]
    public void NewPlayerIsFilledFromTheConfigsAndAReturningPlayerGetsBackWhatWasSaved()
    {
        string prefs = GameHelper.NewPrefsFile();
        DBManager db = NewDBManager(prefs);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // 小数点是逗号的设备
        try
        {
            // Loading runs under de-DE, and finally puts the culture back even if loading throws,
            // so later tests keep theirs; the asserts below check the config values still came
            // through.
            db.StartLoading();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(1500f, GameDataUtils._worldBallDatas[1].WorthBase);
        Assert.Equal(12, GameDataUtils._ballOptionData.Count);
        Assert.Equal(12, GameDataUtils._currentBallDatas.Count);
        Assert.Equal(8, GameDataUtils._PartsOptionData.Count);
        Assert.Equal(10, GameDataUtils._worldPartsDatas.Count);
        Assert.Equal(new BigInteger(200000), GameDataUtils._currentMoney);
        // A new player starts in guidance with every vehicle locked.
        Assert.True(GameDataUtils.IsinGuidance);
        Assert.True(GameDataUtils._ballOptionData.TrueForAll(o => o.isLock));

        // 引导结束后才保存：改钱、解锁一辆车、升级一个部件
        GameDataUtils.IsinGuidance = false;
        GameDataUtils._currentMoney = new BigInteger(123456);
        // Each entry is read, changed and assigned back into its list, so the change holds whether
        // OptionData is a value or a reference type.
        OptionData ball = GameDataUtils._ballOptionData[0];
        ball.isLock = false;
        ball.IsUpgrades = true;
        ball._mPromotionLevel = 3;
        GameDataUtils._ballOptionData[0] = ball;
        OptionData part = GameDataUtils._PartsOptionData[1];
        part._mPromotionLevel = 4;
        part._mPartData = 9.5f;
        GameDataUtils._PartsOptionData[1] = part;
        db.SaveData();

        // A fresh DBManager after another reset, so the values below can only come from the saved
        // file.
        NewDBManager(prefs).StartLoading();
        Assert.False(GameDataUtils.IsinGuidance);
        Assert.Equal(new BigInteger(123456), GameDataUtils._currentMoney);
        Assert.False(GameDataUtils._ballOptionData[0].isLock);
        Assert.Equal(3, GameDataUtils._ballOptionData[0]._mPromotionLevel);
        Assert.True(GameDataUtils._ballOptionData[1].isLock);
        Assert.Equal(4, GameDataUtils._PartsOptionData[1]._mPromotionLevel);
        // The saved part value comes back in _currentPartDatas as well, not only in the option
        // list.
        Assert.Equal(9.5f, GameDataUtils._currentPartDatas[1]._mPartData);
    }

    [Fact]
    public void BigIntegerArithmeticComparesAndReadsBackItsText()
    {
        BigInteger big = new BigInteger("123456789012345678901234567890", 10);
        BigInteger sum = big + 10;
        sum -= new BigInteger(5);
        sum++;
        Assert.Equal("123456789012345678901234567896", sum.ToString());
        // The decimal text parses back to an equal value; ...890 + 10 - 5 + 1 ends in ...896.
        Assert.Equal(sum, new BigInteger(sum.ToString(), 10));
        Assert.True(sum > big && big < sum && big <= sum && sum >= big);
        BigInteger product = new BigInteger(1500) * 3;
        product *= 2L;
        Assert.Equal(new BigInteger(9000), product);
        Assert.True(new BigInteger(0) == 0);
        Assert.True(new BigInteger(0) <= 0);
    }

    [Fact]
    public void NumberRulesScaleByMilliFactorsAndPrintInTheirUnit()
    {
        // Units by index: 0 none, 1 K, 2 M, 3 B, each a further factor of 1000.
        GameDataUtils.companyUnitLst.AddRange(new[] { "", "K", "M", "B" });
        // The second argument is in thousandths: 1000 * 1350 / 1000 = 1350.
        Assert.Equal(new BigInteger(1350), GameDataUtils.MultiplyBigInteger(new BigInteger(1000), 1350));
        // Both results fit x / 1000 * 1000^n: 2500 with n 2 gives 2500000, and 1000 with n 0 gives
        // 1.
        Assert.Equal(new BigInteger(2500000), GameDataUtils.getBigInteger(2500, 2));
        Assert.Equal(new BigInteger(1), GameDataUtils.getBigInteger(1000, 0));
        // The index counts whole thousands: 999 gives 0, 1000 gives 1, 1234567 gives 2.
        Assert.Equal(0, GameDataUtils.getBigIntegerIndex(new BigInteger(999)));
        Assert.Equal(1, GameDataUtils.getBigIntegerIndex(new BigInteger(1000)));
        Assert.Equal(2, GameDataUtils.getBigIntegerIndex(new BigInteger(1234567)));
        // The second argument sets the decimals: 200000 prints 200.0K, 1234567 prints 1.23M, 999
        // keeps an empty unit, and getUnitSpaceString puts a space before the unit.
        Assert.Equal("200.0K", GameDataUtils.getUnitOnePointString(new BigInteger(200000), 1));
        Assert.Equal("1.23M", GameDataUtils.getUnitOnePointString(new BigInteger(1234567), 2));
        Assert.Equal("12.3 K", GameDataUtils.getUnitSpaceString(new BigInteger(12345), 1));
        Assert.Equal("999.0", GameDataUtils.getUnitOnePointString(new BigInteger(999), 1));
        Assert.Equal(new BigInteger("52500", 10), GameDataUtils.GetBigIntegerInString("52500"));
    }

    [Fact]
    public void SchedulerRunsWhatIsDueReplacesByKeyAndLetsCallbacksRescheduleThemselves()
    {
        LogicScheduler scheduler = new LogicScheduler();
        List<string> ran = new List<string>();
        scheduler.Schedule(() => ran.Add("a"), 1f, "a");
        scheduler.Schedule(() => ran.Add("a2"), 2f, "a");          // 同一个 key 替换
        scheduler.Schedule(() => ran.Add("b"), 0.5f, "b");
        scheduler.UnSchedule("b");
        scheduler.Schedule(() => ran.Add("anon"), 0.5f);
        // An unkeyed task and one under the empty key both run, so the empty key does not replace
        // the unkeyed one; b was removed before it was due and never runs.
        scheduler.Schedule(() => ran.Add("anon2"), 0.5f, string.Empty);
        int loops = 0;
        Callback self = null;
        // The callback reschedules itself under its own key while running; it runs three times in
        // all.
        self = () => { loops++; if (loops < 3) scheduler.Schedule(self, 1f, "self"); };
        scheduler.Schedule(self, 1f, "self");

        for (int i = 0; i < 59; i++) scheduler.OnLoginLoop(i);
        // After 59 ticks only the 0.5 s tasks have run; the 1 s and 2 s ones are not yet due, and
        // the replaced a never runs.
        Assert.Equal(new[] { "anon", "anon2" }, ran);
        for (int i = 59; i < 300; i++) scheduler.OnLoginLoop(i);
        Assert.Equal(new[] { "anon", "anon2", "a2" }, ran);
        Assert.Equal(3, loops);
    }

    [Fact]
    public void BothEventNamesReachTheSameListeners()
    {
        GameHelper.ResetStatics();
        CommonFlowEventMonitor monitor = new CommonFlowEventMonitor();
        Assert.Same(monitor, CommonFlowEventMonitor._ins);
        List<string> heard = new List<string>();
        monitor.AddDBKeyEventListener("GameGiftState", (name, obj) => heard.Add(name + (obj == null ? "" : ":" + obj.iShow)));
        // Dispatch through CEventMonitor<CEventObj> with a null object reaches the listener added
        // through the monitor; 'Other' reaches nobody.
        CEventMonitor<CEventObj>.DisPatchEvent("GameGiftState", null);
        monitor.DispatchDBEvent("GameGiftState", new CEventObj { iShow = true });
        monitor.DispatchDBEvent("Other");
        Assert.Equal(new[] { "GameGiftState", "GameGiftState:True" }, heard);
    }

    [Fact]
    public void TheSignatureCheckRefusesOffTheDevice()
    {
        Assert.False(EndGame.ComPare());
    }

    [Fact]
    public void APurchaseAnswersUnpaidUnlessTheTestPays()
    {
        GameHelper.ResetStatics();
        Purchaser purchaser = new GameObject("GameController").AddComponent<Purchaser>();
        List<int> states = new List<int>();
        purchaser.DoIapPurchase(1, state => states.Add(state));
        Store.PayNextPurchase();
        purchaser.DoIapPurchase(1, state => states.Add(state));
        purchaser.DoIapPurchase(1, state => states.Add(state));
        // The callbacks have run by the assert, in call order: unpaid 0, paid 1, then unpaid 0
        // again, because PayNextPurchase covers only the next purchase.
        Assert.Equal(new[] { 0, 1, 0 }, states);
    }
}
