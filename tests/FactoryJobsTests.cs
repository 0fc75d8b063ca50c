/*
 * xUnit tests that play the factory screen through its UI. Each test starts with
 * GameHelper.ReturningPlayer, taps objects by hierarchy path, advances game time with
 * Engine.RunSeconds or Engine.RunFrames, and checks GameDataUtils, the MapRoot of
 * GameController._instance and the texts shown. Tests that use a list tap its tab button and run
 * one second before touching its items. Cell and Interactable build those item paths, so they must
 * follow the hierarchy the lists create. The test that switches the rewarded video off sets it
 * back in finally, since AdService.VideoReady is static and later tests share it.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Vehicles and Upgrades tabs, the boost button and tapping a car, played as a returning player.
public class FactoryJobsTests
{
    const string Vehicles = "UIMainFactory/UIRL/CommodityPanelGroup/Vehicle";
    const string Upgrades = "UIMainFactory/UIRL/CommodityPanelGroup/Upgrades";

    /// <summary>
    /// Cell(Vehicles, 1) gives .../Vehicle/Panel_Settings/Viewport/Content/Item1.
    /// </summary>
    static string Cell(string tab, int i)
    {
        return tab + "/Panel_Settings/Viewport/Content/Item" + i;
    }

    static bool Interactable(string tab, int i)
    {
        // If the button is not found, Find returns null and the test fails with a
        // NullReferenceException rather than a false.
        return GameObject.Find(Cell(tab, i) + "/Button_Buy").GetComponent<Button>().interactable;
    }

    [Fact]
    public void VehiclesTabUnlocksUpgradesRepeatsWhenHeldAndGreysWhatIsOutOfReach()
    {
        GameHelper.ReturningPlayer();
        GameHelper.Tap(Vehicles + "/Button_Settings");
        Engine.RunSeconds(1);
        WorldBallData info = GameDataUtils._worldBallDatas[1];
        CurrentBallData before = GameDataUtils._currentBallDatas[1];
        BigInteger money = GameDataUtils._currentMoney;
        // For a returning player vehicle 1 is still locked, so the tap below unlocks it.
        Assert.True(GameDataUtils._ballOptionData[1].isLock);

        // The buy takes the cost read before the tap, unlocks the vehicle and raises both its
        // worth and its cost.
        GameHelper.Tap(Cell(Vehicles, 1) + "/Button_Buy");
        CurrentBallData after = GameDataUtils._currentBallDatas[1];
        Assert.Equal(money - before.CostBase, GameDataUtils._currentMoney);
        Assert.False(GameDataUtils._ballOptionData[1].isLock);
        // Each world factor is cut to int and applied in thousandths: a factor of 1350.7 acts as
        // 1350 and turns 1000 into 1350.
        Assert.Equal(GameDataUtils.MultiplyBigInteger(before.WorthBase, (int) info.WorthFactor), after.WorthBase);
        Assert.Equal(GameDataUtils.MultiplyBigInteger(before.CostBase, (int) info.CostFactor), after.CostBase);
        Assert.Equal(GameDataUtils.getUnitOnePointString(after.CostBase), GameHelper.Text(Cell(Vehicles, 1) + "/Button_Buy/Text"));
        Assert.Equal(GameDataUtils.getUnitOnePointString(after.WorthBase), GameHelper.Text(Cell(Vehicles, 1) + "/LebelScend"));

        // vehicle 1: one tap, then held: it repeats every 0.1 s after 0.5 s
        before = GameDataUtils._currentBallDatas[0];
        money = GameDataUtils._currentMoney;
        GameHelper.Tap(Cell(Vehicles, 0) + "/Button_Buy");
        Assert.Equal(money - before.CostBase, GameDataUtils._currentMoney);
        Assert.Equal(GameDataUtils.MultiplyBigInteger(before.WorthBase, (int) GameDataUtils._worldBallDatas[0].WorthFactor),
            GameDataUtils._currentBallDatas[0].WorthBase);
        // The one-second hold through PlayHost.Run must raise VehicleLvUp_Num by at least five,
        // which a 0.5 s delay and a 0.1 s repeat leave room for.
        int ups = GameController._instance._mapRoot.VehicleLvUp_Num;
        PlayHost.Run("hold " + Cell(Vehicles, 0) + "/Button_Buy 1");
        Assert.True(GameController._instance._mapRoot.VehicleLvUp_Num - ups >= 5);
        ups = GameController._instance._mapRoot.VehicleLvUp_Num;
        // After release a further second adds nothing, so the repeating stops on pointer up.
        Engine.RunSeconds(1);
        Assert.Equal(ups, GameController._instance._mapRoot.VehicleLvUp_Num);

        // what is in reach is lit and the tab shows its exclamation mark; vehicle 3 (600K) is grey
        Assert.True(GameDataUtils._currentMoney > GameDataUtils._currentBallDatas[0].CostBase);
        Assert.True(Interactable(Vehicles, 0));
        Assert.True(GameHelper.Shown(Vehicles + "/ICON_Exclamation"));
        Assert.False(Interactable(Vehicles, 2));
        // Grey is checked only as a material being assigned to the button image.
        Assert.NotNull(GameObject.Find(Cell(Vehicles, 2) + "/Button_Buy/ImageBtn").GetComponent<Image>().material);
    }

    [Fact]
    public void EachPartUpgradeChangesTheFactoryAndAShortfallOffersAFreeUpgradeByVideo()
    {
        GameHelper.ReturningPlayer();
        MapRoot map = GameController._instance._mapRoot;
        GameHelper.Tap(Upgrades + "/Button_Settings");
        Engine.RunSeconds(1);
        // Values in part order 0 to 7: part i drives was[i], and the later checks compare each
        // with its part data.
        object[] was = { GameDataUtils.LoopCreateBallTime, map.MotionClip.Speed, map.MotionClip.Size, map.DPlateing.Speed,
            map.DPlateing.Radio, map.DPlateing.teethNum, map.DPlateing.teethSize, GameDataUtils.GravityFoce };
        BigInteger money = GameDataUtils._currentMoney;
        BigInteger spent = 0;
        for (int i = 0; i < 8; i++)
        {
            // The cost is added before each tap, from the price that tap pays.
            spent += GameDataUtils._currentPartDatas[i].CostBase;
            GameHelper.Tap(Cell(Upgrades, i) + "/Button_Buy");
            // Each part goes from level 0 to 1 on its one buy.
            Assert.Equal(1, GameDataUtils._PartsOptionData[i]._mPromotionLevel);
        }
        Assert.Equal(money - spent, GameDataUtils._currentMoney);
        float[] data = new float[8];
        for (int i = 0; i < 8; i++)
        {
            data[i] = GameDataUtils._currentPartDatas[i]._mPartData;
        }
        object[] now = { GameDataUtils.LoopCreateBallTime, map.MotionClip.Speed, map.MotionClip.Size, map.DPlateing.Speed,
            map.DPlateing.Radio, map.DPlateing.teethNum, map.DPlateing.teethSize, GameDataUtils.GravityFoce };
        // Teeth count is an int, so its part value is cast: Assert.Equal on object arrays compares
        // boxed values with Equals, and a boxed float 3 does not equal an int 3.
        object[] expected = { data[0], data[1], data[2], data[3], data[4], (int) data[5], data[6], data[7] };
        Assert.Equal(expected, now);
        for (int i = 0; i < 8; i++)
        {
            Assert.NotEqual(was[i], now[i]);
        }
        // The teeth label and teethNum read level + 1: 2 at level 1 here, teethNum 4 at level 3
        // below, and lvMax + 1 at the top in a later test.
        Assert.Equal("2", GameHelper.Text(Cell(Upgrades, 5) + "/LebelScend"));

        // teeth count again (60K): the next 360K is out of reach, so the item offers a free upgrade by video
        GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
        Engine.RunSeconds(1);
        // After the second paid level the item shows Free and stays lit, though the money falls
        // short.
        Assert.Equal("Free", GameHelper.Text(Cell(Upgrades, 5) + "/Button_Buy/Text"));
        Assert.True(Interactable(Upgrades, 5));
        money = GameDataUtils._currentMoney;
        // The free upgrade costs nothing, raises teethNum to 4, sets partIndex back to -1 and ends
        // the offer.
        GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.Equal(4, map.DPlateing.teethNum);
        Assert.Equal(-1, map.cEventObj.partIndex);
        Assert.NotEqual("Free", GameHelper.Text(Cell(Upgrades, 5) + "/Button_Buy/Text"));
    }

    [Fact]
    public void BoostTapsSpeedUpToTopSpeedThenCoolDownAndCountBoostTime()
    {
        GameHelper.ReturningPlayer();
        MapRoot map = GameController._instance._mapRoot;
        float press = map.MotionClip.Speed;
        float crusher = map.DPlateing.Speed;
        // One tap raises the press speed and sets Time.timeScale above 1; a second tap raises the
        // speed again.
        GameHelper.Tap("UIMainFactory/QuckClickBtn/ClickBtn");
        float oneTap = map.MotionClip.Speed;
        Assert.True(oneTap > press);
        Assert.True(Time.timeScale > 1f);
        GameHelper.Tap("UIMainFactory/QuckClickBtn/ClickBtn");
        Assert.True(map.MotionClip.Speed > oneTap);
        // Starts at 2 because two taps were already made, so the total reaches _MaxClick.
        for (int i = 2; i < GameDataUtils._accelerate._MaxClick; i++)
        {
            GameHelper.Tap("UIMainFactory/QuckClickBtn/ClickBtn");
        }
        // top speed (press and crusher are still at their low levels)
        Assert.Equal(6.5f, map.MotionClip.Speed);
        Assert.Equal(0.1f, map.DPlateing.Speed);
        Assert.Equal(2f, Time.timeScale);

        // one more tap holds the top speed; its time (wall clock) counts for the achievement at the cool-down
        GameHelper.Tap("UIMainFactory/QuckClickBtn/ClickBtn");
        BigInteger boostTime = GameDataUtils._achievementBuriedPoint._BoostTime;
        // Real time must pass while boosted, since the boost time counted is wall clock time and
        // not the game time that Engine.RunSeconds steps.
        Thread.Sleep(1100);
        // Running past _MaxKeepTime starts the cool-down, and the boost time is added then.
        Engine.RunSeconds(GameDataUtils._accelerate._MaxKeepTime + 0.5f);
        Assert.True(GameDataUtils._achievementBuriedPoint._BoostTime > boostTime);
        // Twelve more seconds bring press speed, crusher speed and timeScale back to what they
        // were before the first tap.
        Engine.RunSeconds(12);
        Assert.Equal(press, map.MotionClip.Speed);
        Assert.Equal(crusher, map.DPlateing.Speed);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void UpgradesBoughtDuringTheSpecialOutputBuffApplyWhenItEnds()
    {
        GameHelper.ReturningPlayer();
        MapRoot map = GameController._instance._mapRoot;
        map.AddDefineBuff("SpOutPut");
        GameHelper.Tap(Upgrades + "/Button_Settings");
        Engine.RunSeconds(1);
        // Parts 0, 1 and 3 drive LoopCreateBallTime, MotionClip.Speed and DPlateing.Speed, as in
        // the test above.
        foreach (int i in new[] { 0, 1, 3 })
        {
            GameHelper.Tap(Cell(Upgrades, i) + "/Button_Buy");
        }
        // While the buff runs, the bought value is not yet applied.
        Assert.NotEqual(GameDataUtils._currentPartDatas[0]._mPartData, GameDataUtils.LoopCreateBallTime);
        // Running the buff's full time ends it, and then all three bought values take effect.
        Engine.RunSeconds(GameDataUtils._randomContentSP.SpOutPutTime);
        Assert.Equal(GameDataUtils._currentPartDatas[0]._mPartData, GameDataUtils.LoopCreateBallTime);
        Assert.Equal(GameDataUtils._currentPartDatas[1]._mPartData, map.MotionClip.Speed);
        Assert.Equal(GameDataUtils._currentPartDatas[3]._mPartData, map.DPlateing.Speed);
    }

    [Fact]
    public void TappingACarBreaksItAndItsWorthReachesTheCollectBoxAtOnce()
    {
        GameHelper.ReturningPlayer();
        GameObject car = null;
        // A car can take a while to come out: up to 600 frames run, one at a time, until the pool
        // holds one.
        for (int i = 0; i < 600 && car == null; i++)
        {
            Engine.RunFrames(1);
            car = GameObject.Find("PoolManager/ProductsBall");
        }
        Assert.NotNull(car);
        BigInteger collect = GameDataUtils._collectMoney;
        BigInteger taps = GameDataUtils._achievementBuriedPoint._TapAndBreak;
        BigInteger worth = car.GetComponent<ProductsBall>().Worth;
        string box = GameHelper.Text("UIMainFactory/UITop/TopPanle/Button_Collect/Text_Money");
        // The tap sends OnMouseDown to the car, and no frame runs before the asserts, so the worth
        // and the counted tap reach the data at once.
        GameHelper.Tap("PoolManager/ProductsBall");
        Assert.Equal(collect + worth, GameDataUtils._collectMoney);
        Assert.Equal(taps + 1, GameDataUtils._achievementBuriedPoint._TapAndBreak);
        Assert.NotEqual(box, GameHelper.Text("UIMainFactory/UITop/TopPanle/Button_Collect/Text_Money"));
        Assert.False(car.activeSelf);
    }

    [Fact]
    public void WithoutEnoughMoneyNothingIsBoughtAndTheButtonsGoGrey()
    {
        GameHelper.ReturningPlayer();
        GameHelper.Tap(Vehicles + "/Button_Settings");
        Engine.RunSeconds(1);
        BigInteger cost = GameDataUtils._currentBallDatas[0].CostBase;
        GameDataUtils._currentMoney = cost - 1;
        // the button is still lit until the list is refreshed
        GameHelper.Tap(Cell(Vehicles, 0) + "/Button_Buy");
        // The tap buys nothing: money and price stay as they were, and after it the button is grey
        // and the tab loses its mark.
        Assert.Equal(cost - 1, GameDataUtils._currentMoney);
        Assert.Equal(cost, GameDataUtils._currentBallDatas[0].CostBase);
        Assert.False(Interactable(Vehicles, 0));
        Assert.False(GameHelper.Shown(Vehicles + "/ICON_Exclamation"));

        GameHelper.Tap(Upgrades + "/Button_Settings");
        Engine.RunSeconds(1);
        // 10 is below the price of part 1, so its level stays 0 and its button greys.
        GameDataUtils._currentMoney = 10;
        GameHelper.Tap(Cell(Upgrades, 1) + "/Button_Buy");
        Assert.Equal(new BigInteger(10), GameDataUtils._currentMoney);
        Assert.Equal(0, GameDataUtils._PartsOptionData[1]._mPromotionLevel);
        Assert.False(Interactable(Upgrades, 1));
    }

    [Fact]
    public void APartStopsAtLvMaxAndAMaxPartIsNeverOfferedForFree()
    {
        GameHelper.ReturningPlayer();
        GameHelper.Tap(Upgrades + "/Button_Settings");
        Engine.RunSeconds(1);
        // enough for the five teeth-count levels, not for a sixth
        GameDataUtils._currentMoney = new BigInteger(20000000);
        int lvMax = (int) GameDataUtils._worldPartsDatas[5].LvMax;
        // One tap more than lvMax, so the last tap goes beyond the top level.
        for (int i = 0; i < lvMax + 1; i++)
        {
            GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
        }
        Engine.RunSeconds(1);
        // The level stops at lvMax and the item shows MAX, greyed, instead of offering Free.
        Assert.Equal(lvMax, GameDataUtils._PartsOptionData[5]._mPromotionLevel);
        Assert.True(GameDataUtils._PartsOptionData[5].isMAX);
        Assert.Equal("MAX", GameHelper.Text(Cell(Upgrades, 5) + "/Button_Buy/Text"));
        Assert.False(Interactable(Upgrades, 5));
        BigInteger money = GameDataUtils._currentMoney;
        // A tap on the grey MAX button costs nothing.
        GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.Equal(lvMax + 1, GameController._instance._mapRoot.DPlateing.teethNum);
    }

    [Fact]
    public void WithNoVideoReadyTheFreeUpgradeStaysGreyAndUpgradesNothing()
    {
        GameHelper.ReturningPlayer();
        GameHelper.Tap(Upgrades + "/Button_Settings");
        Engine.RunSeconds(1);
        _SDK.AdService.VideoReady = false;
        try
        {
            // Two paid upgrades bring the teeth count to level 2, where the next level is out of
            // reach, as in the test above.
            GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
            GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
            Engine.RunSeconds(1);
            Assert.True(GameDataUtils._PartsOptionData[5].isVedioState);
            // With no video ready the item is in the video state, yet its button is grey and shows
            // no Free.
            Assert.False(Interactable(Upgrades, 5));
            Assert.NotEqual("Free", GameHelper.Text(Cell(Upgrades, 5) + "/Button_Buy/Text"));
            BigInteger money = GameDataUtils._currentMoney;
            // Tapping then buys nothing and leaves the level at 2.
            GameHelper.Tap(Cell(Upgrades, 5) + "/Button_Buy");
            Assert.Equal(money, GameDataUtils._currentMoney);
            Assert.Equal(2, GameDataUtils._PartsOptionData[5]._mPromotionLevel);
        }
        finally
        {
            // Reset even when an assert fails, because the flag is static and later tests expect a
            // ready video.
            _SDK.AdService.VideoReady = true;
        }
    }
}
