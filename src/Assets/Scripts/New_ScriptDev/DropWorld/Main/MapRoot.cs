/*
 * Runs the main loop of a ball-drop factory scene. After initMapRoot has looked up the child
 * components, the Start coroutine starts a set of timed loops on the shared LogicScheduler. Each
 * loop reschedules itself under a name so that UnSchedule can stop or restart it: ball spawning,
 * jam detection, buff countdowns, the daily gift timer, random special events and achievement
 * checks. Vehicle and part purchases change the lists in GameDataUtils, push the new values into
 * the live machine (MotionClip, DPlateing, pooled balls) and send named UI refresh events. Start
 * needs the fields that initMapRoot sets, so initMapRoot has to run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _SDK;
using CommonWorkFlow;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;

public class MapRoot : MonoBehaviour
{
    /// <summary>
    /// Rewritten every 0.25 s by WaringFlowWillBeBlock. While it is ExtrusionBlock or CrushBlock,
    /// LocalLoopCreateBall spawns nothing and hands over to ReStartGameLoop.
    /// </summary>
    [SerializeField] private FactoryFlowState _mfactoryFlowState;

    /// <summary>
    /// partIndex holds the part currently offered for a video upgrade, with -1 meaning no offer.
    /// The same object is sent with the AddAppointBallData and DeleteAppointBallData events.
    /// </summary>
    [HideInInspector] public CEventObj cEventObj = new CEventObj();
    /// <summary>
    /// These event objects are reused on every check. iShow is reset to false at the start of a
    /// check and set to true when any entry qualifies, so it ends up telling whether the matching
    /// exclamation badge should show.
    /// </summary>
    private CEventObj UpgradeExclamationEventObj = new CEventObj();
    private CEventObj VehicleExclamationEventObj = new CEventObj();
    private CEventObj AchievemrntEventObj = new CEventObj();

    private int partItemIndex = -1;

    #region Property

    public FactoryFlowState MfactoryFlowState
    {
        get { return _mfactoryFlowState; }
        set { _mfactoryFlowState = value; }
    }

    public MotionClip MotionClip
    {
        get { return _motionClip; }
        set { _motionClip = value; }
    }

    public PoolManager poolManager
    {
        get { return _poolManager; }
        set { _poolManager = value; }
    }

    public DPlateing DPlateing
    {
        get { return _dPlateing; }
    }

    public DropCameraScroll DropCtrl
    {
        get { return _DropCtrl; }
        set { _DropCtrl = value; }
    }

    public Vector3 GetMotionClipPos()
    {
        return _motionClip.ClipPoint.position;
    }

    public int PartItemIndex
    {
        get { return partItemIndex; }
        set { partItemIndex = value; }
    }

    #endregion

    // Privates
    private MotionClip _motionClip;
    private BallsCollector _ballsCollector;
    private ProjectOutPosList _projectOutPosList;
    private PoolManager _poolManager;
    private DPlateing _dPlateing;
    private WarningLines _warningLines;
    private LogicScheduler _mScheduler;
    private ProjectSpecific _projectSpecific;
    [HideInInspector] public Animation guidanceFigerAnim;
    private DropCameraScroll _DropCtrl;

    // Loopdatas
    public int Boost_Num = 0; //sa硬币buff使用次数   累加
    public int VehicleLvUp_Num = 0; //车辆升级次数   累加
    public int UpgradesLvUp_Num = 0; //插件升级次数    累加

    /// <summary>
    /// Holds the clip speed saved when guidance starts, before the speed is zeroed.
    /// OnClickProBallInGuidance puts it back.
    /// </summary>
    private float tempSpeed;
    /// <summary>
    /// Stays false for the 6 s between UIMainGuidanceEnd and the moment the finger hint moves onto
    /// the spawned ball.
    /// </summary>
    public bool guidanceBallClick = true;
    public bool guidancethreePoint = false;
    /// <summary>
    /// Set to true only on the first unlock of an item other than 0. It makes BuyOrUpgrateItemBall
    /// restart the spawner.
    /// </summary>
    private bool isNeedResetOutput = false; //部件升级是否重置部件产量
    /// <summary>
    /// Caps the random free-upgrade offer at two successful rolls for the life of this component.
    /// </summary>
    private int _freetoUpgradeCount = 0;

    /// <summary>
    /// Kept as a float so AccelerateAction can divide it by _MaxClick into a 0..1 ratio. It is
    /// clamped at _MaxClick and falls by 2 on each decay tick.
    /// </summary>
    private float btnCount = 0; //按钮按下的引发点击数量
    /// <summary>
    /// isTopSpeed and topSpeedTime mark when a full boost began, so CountTimeToColdDown can add the
    /// elapsed time to _BoostTime only once per full boost.
    /// </summary>
    private bool isTopSpeed = false;
    private long topSpeedTime;

    public string timeText; //倒计时
    public string buffDuration; //广告倒计时
    public string timeTextBuffADS; //广告持续时间
    public string timeTextBuffSP; //特殊buff的持续时间
    public string gameGiftTime = string.Empty; //游戏小时礼包倒计时
    /// <summary>
    /// Goes from 1 at midnight down to about 0 at 23:59:59.
    /// </summary>
    public float gameGiftTimeValue = 0; //游戏小时礼包比例

    /// <summary>
    /// Counts the special events offered so far. Each one raises the next trigger threshold by
    /// StartTimeMult.
    /// </summary>
    private int appearTime;
    /// <summary>
    /// A seconds counter that goes up once per loop tick, but only outside guidance.
    /// </summary>
    [SerializeField] private float _currentEventSPApper;
    /// <summary>
    /// Cooldown after a video part upgrade. While it is above zero, no new part is offered for
    /// video.
    /// </summary>
    [HideInInspector] public int vedioTimer = 0;
    private float bombRoll = 0;

    private void Awake()
    {
        // Expects a child named "shouzhi" that has an Animation. partIndex starts at -1, so no
        // part is on offer yet.
        guidanceFigerAnim = this.transform.Find("shouzhi").GetComponent<Animation>();
        cEventObj.partIndex = -1;
    }

    public void initMapRoot()
    {
        // Resolves the child objects by path and takes the scheduler from GameController.
        // Transform.Find returns null for a missing child, so a renamed child makes the
        // GetComponent call on that line throw.
        _poolManager = PoolManager._ins;
        MotionClip = transform.Find("MotionClip").GetComponent<MotionClip>();
        _ballsCollector = transform.Find("GarbageCollect").GetComponent<BallsCollector>();
        _projectOutPosList = transform.Find("ProjectOutPosList").GetComponent<ProjectOutPosList>();
        _dPlateing = transform.Find("DPlateing").GetComponent<DPlateing>();
        _warningLines = transform.Find("WarningLines").GetComponent<WarningLines>();
        _projectSpecific = transform.Find("WorldBallList/BigProjectSpecific").GetComponent<ProjectSpecific>();
        _mScheduler = GameController._instance.mLogicScheduler;
    }

    IEnumerator Start()
    {
        // Each WaitForEndOfFrame puts one frame between steps. Spawning starts first, then jam
        // checks, then saved part values are applied (spawn interval, speeds, sizes), and only
        // then the countdown loops, the guidance check and the special-buff effects start.
        LocalLoopCreateBall();
        yield return new WaitForEndOfFrame();
        WaringFlowWillBeBlock();
        yield return new WaitForEndOfFrame();
        loadPartsDataStartGame();
        yield return new WaitForEndOfFrame();
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
        LoopRandomEventSPApper();
        LoopFastCashCD();
        LoopCheckAchievementState();
        LoopGameGiftTime();
        CheckGuidanceOpen();
        DispatchBuff();
        GameAnalyticsRecord("Appear");
    }

    private void CheckGuidanceOpen()
    {
        // In guidance the clip keeps running for 3 s, then stops until OnClickProBallInGuidance
        // restores tempSpeed.
        if (GameDataUtils.IsinGuidance)
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("GuidanceOpenVehicle");
            tempSpeed = _motionClip.Speed;
            _mScheduler.Schedule(() => { _motionClip.Speed = 0; }, 3.0f);
        }
    }

    public void UIMainGuidanceEnd()
    {
        // Spawns one ball at every unlocked output and keeps the last one. After 6 s the finger
        // hint moves to where that ball is then, and the camera scrolls to 13665.
        ProductsBall ball = CreateBallOnce();
        guidanceBallClick = false;
        _mScheduler.Schedule(() =>
        {
            guidanceFigerAnim.transform.position = ball.transform.position;
            _DropCtrl.LerpPos(13665);
            guidanceBallClick = true;
        }, 6f);
    }

    public void OnClickProBallInGuidance()
    {
        // Restores the speed saved by CheckGuidanceOpen and moves the finger hint off-screen to
        // (-20,-20,-20).
        guidancethreePoint = true;
        _motionClip.Speed = tempSpeed;
        guidanceFigerAnim.transform.position = Vector3.one * -20;
    }

    public void EndOftheGuidance()
    {
        // The spawn and special-event loops return early or pause while in guidance, so they are
        // started again once the flag is cleared.
        GameDataUtils.IsinGuidance = false;
        LocalLoopCreateBall();
        LoopRandomEventSPApper();
    }

    /*创造的点击球方法定义*/

    public ProductsBall CreateBallOnce()
    {
        // Walks every output position and spawns a big ball from the pool at each unlocked one. It
        // returns the last ball spawned, or null when every output is locked. Both _ballOptionData
        // and _currentBallDatas must have at least as many entries as OutPutPos.
        ProductsBall ball = null;
        for (int outputIndex = 0; outputIndex < _projectOutPosList.OutPutPos.Length; outputIndex++) //项目出口
        {
            if (!GameDataUtils._ballOptionData[outputIndex].isLock)
            {
                PlayerRandomBuffAnimator(outputIndex);

                ProductsBall productsBall;
                // -Vector2.left is (1,0), so balls from even outputs start moving right and balls
                // from odd outputs start moving left, both at 2 units per second.
                if (outputIndex % 2 == 0)
                {
                    productsBall = _poolManager.DequeueProductForPool(ProductsBallType.Bingger,
                        _projectOutPosList.OutPutPos[outputIndex].position);
                    productsBall.Rig.velocity = -Vector2.left * 2;
                }
                else
                {
                    productsBall = _poolManager.DequeueProductForPool(ProductsBallType.Bingger,
                        _projectOutPosList.OutPutPos[outputIndex].position);
                    productsBall.Rig.velocity = Vector2.left * 2;
                }

                // The bomb roll happens only while special slot 3 is active and holds Bomb. Each
                // ball rolls on its own, so one spawn can give several bombs.
                if (GameDataUtils._AllBuffsList[3].duration > 0) //判断当前的是否开启炸弹buff
                {
                    if (GameDataUtils._AllBuffsList[3].StrID.Equals("Bomb"))
                    {
                        productsBall.isBoom = CreateBombCar();
                        if (productsBall.isBoom)
                        {
                            productsBall.PlaySpriteAnimation();
                        }
                    }
                }

                // Applied after the bomb flag, so every ball gets the current data of its output
                // index.
                productsBall.SetDataAndSpriteSm(
                    GameDataUtils._currentBallDatas[outputIndex]);
                ball = productsBall;
            }
        }

        return ball;
    }

    public void RestCreateball()
    {
        // Cancels the pending named tick before starting a new one, so that a restart does not
        // leave two spawn chains running.
        _mScheduler.UnSchedule("LocalLoopCreateBall");
        LocalLoopCreateBall();
    }

    /*用于模拟创球拉杆主机的运行方法*/
    private void LocalLoopCreateBall()
    {
        // Returns without rescheduling, which ends the chain. EndOftheGuidance starts it again.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }

        // While blocked, nothing spawns in this tick. ReStartGameLoop schedules a retry after 3 s
        // instead of the normal interval.
        if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock
            || _mfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            ReStartGameLoop();
            return;
        }

        CreateBallOnce();

        // The interval is read again on every tick, so upgrades and special buffs that change
        // LoopCreateBallTime take effect at the next spawn.
        _mScheduler.Schedule(LocalLoopCreateBall, GameDataUtils.LoopCreateBallTime, "LocalLoopCreateBall");
    }

    #region GameMainLoops

    /*游戏循环方法定义*/
    public void ReStartGameLoop()
    {
        // Both block states retry spawning after 3 s. A crush block also schedules
        // MotionClip.LoopMotionClip after 2 s.
        if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock)
        {
            _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
        }

        if (_mfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
            _mScheduler.Schedule(MotionClip.LoopMotionClip, 2f, "LoopMotionClip");
        }
    }

    // 警示循环
    private void WaringFlowWillBeBlock()
    {
        // Counts balls crowding each warning point. World 0 counts a ball when it is at y ≤ 10 and
        // within 1 unit of point 0. World 1 counts a ball when it is at y ≤ 2.85 and within 0.75
        // of point 1.
        int firstCount = 0;
        int secondCount = 0;
        for (int Index = 0; Index < _poolManager.CurrentBallsInWorld0.Count; Index++)
        {
            Vector3 BallPosition = _poolManager.CurrentBallsInWorld0[Index].transform.position;
            if (BallPosition.y <= 10f
                && Vector3.Distance(_warningLines.MWarningPoint0, BallPosition) < 1f)
            {
                firstCount++;
            }
        }

        for (int Index = 0; Index < _poolManager.CurrentBallsInWorld1.Count; Index++)
        {
            Vector3 BallPosition = _poolManager.CurrentBallsInWorld1[Index].transform.position;
            if (BallPosition.y <= 2.85f
                && Vector3.Distance(_warningLines.MWarningPoint1, BallPosition) < 0.75f)
            {
                secondCount++;
            }
        }

        // Two or more crowded balls mean an extrusion jam. Otherwise the state goes back to
        // NormalFlow on every tick.
        if (firstCount > 1)
        {
            _warningLines.ShowWarningEffect(0);
            _mfactoryFlowState = FactoryFlowState.ExtrusionBlock;
        }
        else
        {
            _mfactoryFlowState = FactoryFlowState.NormalFlow;
        }

        // Checked second, so four or more balls at point 1 give CrushBlock even when point 0 also
        // set ExtrusionBlock. For example, counts of 2 and 4 end as CrushBlock.
        if (secondCount > 3)
        {
            _warningLines.ShowWarningEffect(1);
            _mfactoryFlowState = FactoryFlowState.CrushBlock;
        }

        _mScheduler.Schedule(WaringFlowWillBeBlock, 0.25f, "WaringFlowWillBeBlock");
    }
    #endregion

    #region VehicleClick

    /*解锁按键*/
    public void UnLockProduction()
    {
        // Recomputes the grey flag of every vehicle from the current money alone. The badge shows
        // when at least one vehicle's cost is affordable.
        VehicleExclamationEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._currentBallDatas.Count; i++)
        {
            OptionData _option = GameDataUtils._ballOptionData[i];
            BigInteger curr = GameDataUtils._currentBallDatas[i].CostBase;
            if (GameDataUtils._currentMoney >= curr)
            {
                _option.isNeedGery = false;
                VehicleExclamationEventObj.iShow = true;
            }
            else
            {
                _option.isNeedGery = true;
            }

            GameDataUtils._ballOptionData[i] = _option;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBallScrollItem");
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowVehicleExclamation", VehicleExclamationEventObj);
    }

    /*升级和购买按键的方法 param: indexItemID=当前部件ID*/
    public void BuyOrUpgrateItemBall(int indexItemID, bool isVedio = false)
    {
        // A video purchase skips both the money check and the charge. A paid purchase the player
        // cannot afford only refreshes the grey flags and returns with no data changed.
        OptionData _option = GameDataUtils._ballOptionData[indexItemID];
        CurrentBallData curr = GameDataUtils._currentBallDatas[indexItemID];
        if (!isVedio && GameDataUtils._currentMoney - curr.CostBase < 0) //判断货币解锁的基本条件
        {
            UnLockProduction();
            return;
        }

        // First unlock only: it sends the level analytics, opens the guided score window for items
        // 1, 3, 5 and 7, and scrolls the camera to that item's position.
        if (_option.isLock) //当车子第一次被解锁的时候
        {
            Umeng.GA.FinishLevel("Level-" + indexItemID);
            Umeng.GA.StartLevel("Level-" + (indexItemID + 1));
            SDKSupervisorDemo._ins.FBDataLevel(indexItemID + 1);
            if (indexItemID.Equals(1) || indexItemID.Equals(3) || indexItemID.Equals(5) || indexItemID.Equals(7))
            {
                GameController._instance.OpenUIGuidedScore();
            }

            // Item 0 neither scrolls nor restarts the spawner. Items 1 to 11 scroll to fixed
            // positions, and item 2 also sends UnlockForADS("3"). Any index other than 0 sets the
            // restart flag.
            if (!indexItemID.Equals(0))
            {
                switch (indexItemID)
                {
                    case 1:
                        DropCtrl.LerpPos(11950);
                        break;
                    case 2:
                        DropCtrl.LerpPos(11350);
                        SDKSupervisorDemo._ins.UnlockForADS("3");
                        break;
                    case 3:
                        DropCtrl.LerpPos(10731);
                        break;
                    case 4:
                        DropCtrl.LerpPos(10080);
                        break;
                    case 5:
                        DropCtrl.LerpPos(9366);
                        break;
                    case 6:
                        DropCtrl.LerpPos(8611);
                        break;
                    case 7:
                        DropCtrl.LerpPos(7741);
                        break;
                    case 8:
                        DropCtrl.LerpPos(6810);
                        break;
                    case 9:
                        DropCtrl.LerpPos(5689);
                        break;
                    case 10:
                        DropCtrl.LerpPos(4324);
                        break;
                    case 11:
                        DropCtrl.LerpPos(2200);
                        break;
                }

                isNeedResetOutput = true;
            }

            Umeng.GA.SetUserLevel(indexItemID);
        }
        else
        {
            // Upgrades of vehicles that are already unlocked never restart the spawner.
            isNeedResetOutput = false;
        }

        VehicleLvUp_Num++;
        if (!isVedio)
        {
            //花费购买或升级部件产品的价格
            GameDataUtils._currentMoney -= curr.CostBase;
        }

        // _option still holds its old isLock value here, because it is cleared only below. That
        // limits this event to the first unlock of items 1, 4 and 9.
        if (indexItemID.Equals(1) || indexItemID.Equals(4) || indexItemID.Equals(9))
        {
            if (_option.isLock)
            {
                SDKSupervisorDemo._ins.FBDataUnlock(indexItemID + 1);
            }
        }

        // Both factors are cast to int before they reach MultiplyBigInteger, which drops any
        // fractional part. A factor of 1.9 is passed as 1.
        _option.IsUpgrades = true;
        _option.isLock = false;
        //更新产品价格数据
        BigInteger newWorth =
            GameDataUtils.MultiplyBigInteger(curr.WorthBase,
                new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
        BigInteger newCost =
            GameDataUtils.MultiplyBigInteger(curr.CostBase,
                new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));

        curr.WorthBase = newWorth;
        curr.CostBase = newCost;
        _option._mlebelBtntext = newCost;
        _option._mlebelPrice = newWorth;

        // Both changed entries are written back into the GameDataUtils lists. Reading from the
        // lists again before this point would return the old prices.
        GameDataUtils._ballOptionData[indexItemID] = _option;
        GameDataUtils._currentBallDatas[indexItemID] = curr;

        //UI更新
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, curr);
        // Re-skins balls of this item that are already in all three pooled world lists, so balls
        // already falling pick up the new data.
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, curr);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, curr);

        // Runs after the money has been taken, so the grey flags and the badge reflect the new
        // balance.
        UnLockProduction();

        //是否需要重置产球器
        if (isNeedResetOutput)
        {
            RestCreateball();
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /*归档*/
    private void FreetoUpgradeBall(int indexItemID)
    {
        // Each call has a 5% chance to open the upgrade window, up to two successful rolls in
        // total. The offered prices are the current ones multiplied by the int-truncated factors
        // ten times (one step before the loop and nine inside it). Nothing is stored here.
        if (_freetoUpgradeCount >= 2)
        {
            return;
        }

        if (UnityEngine.Random.Range(0f, 1f) <= 0.05f)
        {
            _freetoUpgradeCount++;

            CurrentBallData curr = GameDataUtils._currentBallDatas[indexItemID];

            BigInteger OldSellPrice = 0, SellPrice = 0, CostPrice = 0;
            OldSellPrice = curr.WorthBase;
            SellPrice = GameDataUtils.MultiplyBigInteger(curr.WorthBase,
                new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
            CostPrice = GameDataUtils.MultiplyBigInteger(curr.CostBase,
                new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));

            for (int i = 0; i < 9; i++)
            {
                SellPrice = GameDataUtils.MultiplyBigInteger(SellPrice,
                    new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
                CostPrice = GameDataUtils.MultiplyBigInteger(CostPrice,
                    new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));
            }

            GameController._instance.OpenUILevelUpgrade(indexItemID, OldSellPrice, SellPrice, CostPrice);
        }
    }

    public void FreetoUpgradeBall10Time(int indexItemID, BigInteger SellPrice, BigInteger CostPrice, int type)
    {
        // Type 1 spends 10 diamonds and refreshes the gem text. Any other type costs nothing.
        if (type.Equals(1))
        {
            GameDataUtils._currentDiamond -= 10;

            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        }

        OptionData _option = GameDataUtils._ballOptionData[indexItemID];
        CurrentBallData curr = GameDataUtils._currentBallDatas[indexItemID];

        // Overwrites worth and cost with the values passed in instead of computing them here.
        curr.WorthBase = SellPrice;
        curr.CostBase = CostPrice;
        _option._mlebelBtntext = CostPrice;
        _option._mlebelPrice = SellPrice;

        GameDataUtils._ballOptionData[indexItemID] = _option;
        GameDataUtils._currentBallDatas[indexItemID] = curr;

        //UI更新
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, curr);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, curr);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, curr);

        UnLockProduction();

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /*碰撞球的升级*/
    private void UpBallSellPrice(List<ProductsBall> ballist, int indexItemID, CurrentBallData newData)
    {
        // Matches balls by _mIndexID, so only balls spawned from this output index are updated.
        for (int i = 0; i < ballist.Count; i++)
        {
            ProductsBall ball = ballist[i];
            if (ball._mIndexID.Equals(indexItemID))
            {
                ball.SetDataAndSpriteSm(newData);
            }
        }
    }

    private void upBallsGravityScale(List<ProductsBall> ballist)
    {
        // Calls SetGravityScale on every ball in the list, so live balls follow a changed Gravity
        // part.
        for (int i = 0; i < ballist.Count; i++)
        {
            ProductsBall ball = ballist[i];
            ball.SetGravityScale();
        }
    }

    #endregion

    #region PatsClick

    /*解锁插件*/
    public void UnLockParts()
    {
        // A part is shown as affordable only when the money covers its cost and it is below LvMax.
        // A part at or above LvMax is marked MAX and greyed whatever the balance.
        UpgradeExclamationEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            OptionData _option = GameDataUtils._PartsOptionData[i];
            CurrentPartData curr = GameDataUtils._currentPartDatas[i];
            WorldBallData info = GameDataUtils._worldPartsDatas[i];

            if (GameDataUtils._currentMoney >= curr.CostBase && _option._mPromotionLevel < info.LvMax)
            {
                _option.isNeedGery = false;
                UpgradeExclamationEventObj.iShow = true;
            }
            else
            {
                _option.isNeedGery = true;
            }

            if (_option._mPromotionLevel >= info.LvMax)
            {
                _option.isMAX = true;
                _option.isNeedGery = true;
            }

            GameDataUtils._PartsOptionData[i] = _option;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataPatrsScrollItem");
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowUpgradesExclamation", UpgradeExclamationEventObj);
    }

    // 警示升级插件
    private void LoopIconParts()
    {
        // Runs once per second to drive the upgrade badge. The badge shows when any part is
        // affordable, or otherwise when video ads are available and a part is on offer for a video
        // upgrade.
        UpgradeExclamationEventObj.iShow = false;

        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            OptionData _option = GameDataUtils._PartsOptionData[i];
            CurrentPartData curr = GameDataUtils._currentPartDatas[i];
            WorldBallData info = GameDataUtils._worldPartsDatas[i];

            if (GameDataUtils._currentMoney >= curr.CostBase && _option._mPromotionLevel < info.LvMax)
            {
                UpgradeExclamationEventObj.iShow = true;
            }
        }

        if (!UpgradeExclamationEventObj.iShow && SDKSupervisorDemo._ins.HasVideoADS)
        {
            if (cEventObj.partIndex != -1)
                UpgradeExclamationEventObj.iShow = true;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowUpgradesExclamation", UpgradeExclamationEventObj);

        // Started by BuyOrUpgrateItemParts when it makes a video offer. It is stopped there after
        // a video upgrade and by ListenerParPirce once the offered part becomes affordable.
        GameController._instance.mLogicScheduler.Schedule(LoopIconParts, 1f, "LoopIconParts");
    }

    /*升级和购买按键的方法 param: indexItemID=当前部件ID*/
    public void BuyOrUpgrateItemParts(int indexItemID, bool isVedio = false)
    {
        OptionData _option = GameDataUtils._PartsOptionData[indexItemID];
        CurrentPartData curr = GameDataUtils._currentPartDatas[indexItemID];
        // As with vehicles, a video upgrade skips the money check and the charge. An unaffordable
        // paid attempt only refreshes the part list.
        if (!isVedio && GameDataUtils._currentMoney - curr.CostBase < 0) //判断货币解锁的基本条件
        {
            UnLockParts();
            return;
        }

        UpgradesLvUp_Num++;
        if (!isVedio)
        {
            //花费购买或升级部件产品的价格
            GameDataUtils._currentMoney -= curr.CostBase;
        }

        // The cost factor is truncated to int before it is passed on, as for vehicles.
        BigInteger newCost =
            GameDataUtils.MultiplyBigInteger(curr.CostBase,
                new BigInteger((int) GameDataUtils._worldPartsDatas[indexItemID].CostFactor));

        float newPartData = 0;
        // The displayed value rises by TextInter at every level, separately from the real part
        // value.
        float newtextData = curr._mlebelData + GameDataUtils._worldPartsDatas[indexItemID].TextInter;

        // OutputEfficiency closes 1/3.5 of the gap to DataMax at each level, so it approaches the
        // limit without reaching it. With a value of 3 and DataMax 1: 3 - 2/3.5 ≈ 2.43, then 2.43
        // - 1.43/3.5 ≈ 2.02.
        if (curr._StrID.Equals("OutputEfficiency"))
        {
            newPartData = curr._mPartData -
                          (curr._mPartData - GameDataUtils._worldPartsDatas[indexItemID].DataMax) / 3.5f;
        }
        else
        {
            // Every other part grows by a fixed Inter per level.
            newPartData = curr._mPartData + GameDataUtils._worldPartsDatas[indexItemID].Inter;
        }


        _option._mPromotionLevel += 1;
        _option._mlebelBtntext = newCost;
        _option._mPartData = newPartData;
        _option._mlebelData = newtextData;

        curr.CostBase = newCost;
        curr._mPartData = newPartData;
        curr._mlebelData = newtextData;

        GameDataUtils._PartsOptionData[indexItemID] = _option;
        GameDataUtils._currentPartDatas[indexItemID] = curr;

        // Applies the new value to the live machine before UnLockParts runs. UnLockParts sets
        // isMAX, which the offer check below reads.
        UpdatePartsData(curr._StrID, curr); //更新插件数据
        UnLockParts();

        if (isVedio)
        {
            // After a video upgrade the offer marker is removed and the part offer is cleared. The
            // listener and badge loops are stopped, and a 30 s cooldown starts.
            // CalculateVedioUpgradeTime takes one second off at once, so the timer is at 29 when
            // the check below runs.
            CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
            vedioTimer = 30;
            CalculateVedioUpgradeTime();
            cEventObj.partIndex = -1;

            GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
            GameController._instance.mLogicScheduler.UnSchedule("LoopIconParts");
        }

        GameController._instance.mLogicScheduler.UnSchedule("WaitForOneSecond");
        // After a paid upgrade that leaves the part unaffordable but not maxed, and with no
        // cooldown running, this part is offered for a video upgrade. Any previously offered part
        // is withdrawn first, so only one offer exists at a time.
        if (!GameDataUtils._PartsOptionData[indexItemID].isMAX && !JudgePartPrice(indexItemID) && vedioTimer == 0)
        {
            if (cEventObj.partIndex != -1)
            {
                GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
                CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
            }

            cEventObj.partIndex = indexItemID;
            CommonFlowEventMonitor._ins.DispatchDBEvent("AddAppointBallData", cEventObj);

            SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Appear");
            // Starts the one-second affordability listener and the badge loop for the new offer.
            ListenerParPirce();
            LoopIconParts();
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney");
    }

    /* 判断是否可以升级插件*/
    public bool JudgePartPrice(int indexItemID)
    {
        // Returns true exactly when the current money is at least the part's current cost.
        OptionData _option = GameDataUtils._PartsOptionData[indexItemID];
        CurrentPartData curr = GameDataUtils._currentPartDatas[indexItemID];
        //判断货币解锁的基本条件
        if (GameDataUtils._currentMoney - curr.CostBase < 0)
        {
            return false;
        }

        return true;
    }

    // 附属监听插件价格升级
    private void ListenerParPirce()
    {
        // Once the offered part becomes affordable, the video offer is withdrawn and the listener,
        // video and badge loops are cancelled. Until then it checks again every second. With no
        // offer (-1) it stops without rescheduling.
        if (cEventObj.partIndex != -1)
        {
            if (JudgePartPrice(cEventObj.partIndex))
            {
                CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
                CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataPatrsScrollItem");
                cEventObj.partIndex = -1;
                GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
                GameController._instance.mLogicScheduler.UnSchedule("VedioToUpgrade");
                GameController._instance.mLogicScheduler.UnSchedule("LoopIconParts");
            }
            else
            {
                GameController._instance.mLogicScheduler.Schedule(ListenerParPirce, 1f, "ListenerParPirce");
            }
        }
    }

    public void UpdatePartsData(string partname, CurrentPartData curr, bool isinit = false)
    {
        // Applies one part's stored value to the live machine, chosen by its string id. An unknown
        // id does nothing.
        switch (partname)
        {
            case "OutputEfficiency": //提升产量DONE
            {
                // While SpOutPut or Firepower is active, the speed and interval parts are stored
                // but not applied. RecoverRandomSPBuff later applies them from _currentPartDatas
                // when the buff ends.
                if (!AllowUpdateBuffInfo())
                {
                    break;
                }

                GameDataUtils.LoopCreateBallTime = curr._mPartData;
                break;
            }

            case "PressSpeed": //提升速度DONE
            {
                if (!AllowUpdateBuffInfo())
                {
                    break;
                }

                _motionClip.Speed = curr._mPartData;
                break;
            }
            case "PressSize": //提升体积DONE
                _motionClip.Size = curr._mPartData;
                _motionClip.SetingMotionClip();
                break;

            case "CrusherSpeed": //提升速度DONE
            {
                if (!AllowUpdateBuffInfo())
                {
                    break;
                }

                _dPlateing.Speed = curr._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                break;
            }
            // On an upgrade, the crusher division point grows by the Inter of the second-to-last
            // part entry and is saved in teenthClipPosData. During SpOutPut or Firepower the live
            // point also gets the +0.3 that those buffs use. On init the saved value is applied as
            // it is, so the increment is not added twice.
            case "CrusherSize": //提升体积DONE
                _dPlateing.Radio = curr._mPartData;
                if (!isinit)
                {
                    float CrushDevX = GameDataUtils.teenthClipPosData._mPartData;
                    CrushDevX += GameDataUtils._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 2].Inter;
                    if (!AllowUpdateBuffInfo())
                    {
                        _dPlateing._DPlateingDivisionPoint = CrushDevX + 0.3f;
                    }
                    else
                    {
                        _dPlateing._DPlateingDivisionPoint = CrushDevX;
                    }

                    GameDataUtils.teenthClipPosData._mPartData = CrushDevX;
                }
                else
                {
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                }

                _dPlateing.OnSetingDPlateing();
                break;
            case "TeethNumber": //提升牙齿数量DONE
                // The cast truncates, so a stored value of 5.9 gives 5 teeth.
                _dPlateing.teethNum = (int) curr._mPartData;
                _dPlateing.OnSetingDPlateing();
                break;
            case "TeethSize": //提升牙齿大小DONE
                _dPlateing.teethSize = curr._mPartData;
                _dPlateing.CallSetTriangSizeOnly();
                break;

            case "Gravity": //提升重力DONE
            {
                // On an upgrade, the normal ball radius grows by the Inter of the last part entry
                // and is saved in NormalBallColliderData. On init the saved radius is restored.
                // After either, every pooled ball's gravity scale is refreshed.
                GameDataUtils.GravityFoce = curr._mPartData;
                if (!isinit)
                {
                    GameDataUtils.normalBallRadio +=
                        GameDataUtils._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 1].Inter;
                    GameDataUtils.NormalBallColliderData._mPartData = GameDataUtils.normalBallRadio;
                }
                else
                {
                    GameDataUtils.normalBallRadio = GameDataUtils.NormalBallColliderData._mPartData;
                }

                upBallsGravityScale(_poolManager.CurrentBallsInWorld0);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld1);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld2);
                break;
            }
        }
    }

    private void loadPartsDataStartGame()
    {
        // Replays every saved part with isinit true, so the machine matches the saved data without
        // adding the upgrade-only increments again.
        for (int i = 0; i < GameDataUtils._currentPartDatas.Count; i++)
        {
            CurrentPartData curr = GameDataUtils._currentPartDatas[i];
            UpdatePartsData(curr._StrID, curr, true);
        }
    }

    #endregion

    #region Xiaorenwu

    public void AddSpeedBtnClick()
    {
        // Presses are ignored while Lubricant or Firepower is active, because those buffs already
        // hold the machine at full boost.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("Lubricant") ||
                GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
            {
                return;
            }
        }

        // Each accepted press cancels the pending decay and cooldown timers and counts as one
        // boost. Only a press that would go above _MaxClick clamps the count and starts the hold.
        // With _MaxClick 10, the tenth press still takes the decay branch at a ratio of 1, and the
        // eleventh starts the hold for _MaxKeepTime.
        btnCount += 1;
        _mScheduler.UnSchedule("loopClickCount");
        _mScheduler.UnSchedule("CountTimeToColdDown");
        Boost_Num++;
        if (btnCount > GameDataUtils._accelerate._MaxClick)
        {
            btnCount = GameDataUtils._accelerate._MaxClick;
            _dPlateing.SetTeethYellow();
            _motionClip.SetColorYellow();

            // Only the first press at the cap records the start time, so repeated presses while
            // capped do not reset the measured boost duration.
            if (!isTopSpeed)
            {
                topSpeedTime = TimeHelper.ConvertDateTimeInt(System.DateTime.Now);
                isTopSpeed = true;
            }

            _mScheduler.Schedule(CountTimeToColdDown, GameDataUtils._accelerate._MaxKeepTime,
                "CountTimeToColdDown");
        }
        else
        {
            _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
            AccelerateAction();
        }
    }

    private void loopClickCount()
    {
        // Applies the current level before reducing it. From 5 of 10 it runs at ratio 0.5, then
        // 0.3 after a second, then 0.1. The count then falls below zero, resets to 0, and speeds,
        // time scale and colours return to base.
        AccelerateAction();
        btnCount -= 2;
        if (btnCount <= 0)
        {
            btnCount = 0;
            Time.timeScale = 1f;
            _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
            _dPlateing.SetTeethAlpha(0f);
            _motionClip.SetColorAlpha(0f);
        }
        else
        {
            _mScheduler.Schedule(loopClickCount, 1f, "loopClickCount");
        }
    }

    private void CountTimeToColdDown()
    {
        isTopSpeed = false;
        // Adds the difference between the two ConvertDateTimeInt readings to the achievement
        // counter. Colours then return to normal, and the count begins its decay after
        // _ReduceTime.
        GameDataUtils._achievementBuriedPoint._BoostTime +=
            TimeHelper.ConvertDateTimeInt(System.DateTime.Now) - topSpeedTime;

        if (!GameDataUtils.isHasGuidedScore)
        {
            GameDataUtils.CountTimeToColdDownTime++;
        }

        _dPlateing.SetTeethNormal();
        _motionClip.SetColorNormal();
        _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
    }

    private void AccelerateAction()
    {
        // boostRatio = btnCount/_MaxClick. With 5 of 20 the ratio is 0.25: clip speed becomes base
        // × (1 + _PressLimitMultiple × 0.25) and Time.timeScale 1.25. The division point moves by
        // 0.3 × ratio only at the cap, which is +0.3.
        float boostRatio = btnCount / GameDataUtils._accelerate._MaxClick;
        _dPlateing.SetTeethAlpha(boostRatio);
        _motionClip.SetColorAlpha(boostRatio);
        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData +
                            GameDataUtils._currentPartDatas[1]._mPartData *
                            GameDataUtils._accelerate._PressLimitMultiple * boostRatio;
        Time.timeScale = 1f + boostRatio;
        if (btnCount.Equals(GameDataUtils._accelerate._MaxClick))
        {
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + boostRatio * 0.3f;
        }
        else
        {
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
        }


        // Early levels get fixed values at the cap. PressSpeed at level 4 or lower is forced to
        // 6.5. CrusherSpeed at level 17 or lower is forced to 0.1 at the cap, and otherwise to its
        // base value. Above level 17 the crusher speed is not touched here.
        if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
        {
            if (btnCount.Equals(GameDataUtils._accelerate._MaxClick))
            {
                _motionClip.Speed = 6.5f;
            }
        }

        if (GameDataUtils._PartsOptionData[3]._mPromotionLevel <= 17)
        {
            if (btnCount.Equals(GameDataUtils._accelerate._MaxClick))
            {
                _dPlateing.Speed = 0.1f;
                _dPlateing.CallSpeedChangeOnly();
            }
            else
            {
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
            }
        }
    }

    #endregion

    #region YinhangBall

    public void RandomInFirst()
    {
        // The first run of the special ball begins StartTime seconds after this call.
        _mScheduler.Schedule(() => { _projectSpecific.movingBall(); }, GameDataUtils._randomContent.StartTime);
    }

    public void RandomOutSomeTime()
    {
        // Calling this again cancels the previous timer, so RandomComeAgain runs FadeTime after
        // the latest call.
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _mScheduler.Schedule(() => { RandomComeAgain(); }, GameDataUtils._randomContent.FadeTime,
            "RandomOutSomeTime");
    }

    public void RandomComeAgain()
    {
        // Cancels any pending fade timer so the cycle cannot run twice. It then stops the ball and
        // starts it moving again after InterValTime.
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _projectSpecific.StopMovingBall();
        _mScheduler.Schedule(() => { _projectSpecific.movingBall(); }, GameDataUtils._randomContent.InterValTime);
    }

    #endregion

    #region fastCash

    public void ReduceAllBuffTime()
    {
        // Only a positive timeD_value is applied. It shortens the fast-cash cooldown and the timed
        // buff slots 0, 2 and 3, and leaves the permanent slot 1 alone. The per-second checks
        // treat a result at or below zero as expired.
        if (GameDataUtils.timeD_value > 0)
        {
            GameDataUtils.FastCashCD -= GameDataUtils.timeD_value;
            //广告双倍
            BaseBuff _earningbuff;
            _earningbuff = GameDataUtils._AllBuffsList[0];
            _earningbuff.duration -= GameDataUtils.timeD_value;
            GameDataUtils._AllBuffsList[0] = _earningbuff;
            //时长双倍
            _earningbuff = GameDataUtils._AllBuffsList[2];
            _earningbuff.duration -= GameDataUtils.timeD_value;
            GameDataUtils._AllBuffsList[2] = _earningbuff;

            _earningbuff = GameDataUtils._AllBuffsList[3];
            _earningbuff.duration -= GameDataUtils.timeD_value;
            GameDataUtils._AllBuffsList[3] = _earningbuff;
        }
    }

    public void LoopFastCashCD()
    {
        // Counts down once per second and formats the time without zero padding, so 3725 s reads
        // "1:2:5". Only hours are shown, so 90000 s reads "1:0:0". The chain stops at zero, and a
        // new cooldown has to call this again.
        GameDataUtils.FastCashCD--;
        TimeSpan ts = TimeSpan.FromSeconds(GameDataUtils.FastCashCD);
        timeText = ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;

        if (GameDataUtils.FastCashCD <= 0)
        {
            return;
        }

        _mScheduler.Schedule(LoopFastCashCD, 1f);
    }

    /// <summary>
    /// 定义BUFF的增加实现方法
    /// </summary>
    public void AddDefineBuff(string Type)
    {
        // Builds a new buff with the given id and stores it in a slot chosen by type. Slot 0 takes
        // the 4Multi and 8Multi ads and replaces what was there. Slot 2 takes CashX2, which
        // stacks. Slot 1 takes permanent boosts, whose multipliers add up. Slot 3 takes special
        // events and replaces what was there. An unknown type stores nothing.
        BaseBuff _earningbuff;
        _earningbuff = new BaseBuff();
        _earningbuff.isPermanent = false;
        _earningbuff.StrID = Type;
        if (Type.Equals("4Multi"))
        {
            _earningbuff.Multi = 4;
            _earningbuff.duration = (int) GameDataUtils._randomContent.MultiTime_4;
            GameDataUtils._AllBuffsList[0] = _earningbuff; //直接覆盖
        }
        else if (Type.Equals("8Multi"))
        {
            _earningbuff.Multi = 8;
            _earningbuff.duration = (int) GameDataUtils._randomContent.MultiTime_8;
            GameDataUtils._AllBuffsList[0] = _earningbuff; //直接覆盖
        }

        if (Type.Equals("CashX2"))
        {
            int duraTime = 0;
            // The current CashX2 level chooses the dashboard row, and any level of 4 or above uses
            // row 4. The new duration is added to the time left: level 1 with 100 s left and a
            // row-1 Duration of 600 gives 700 s. The level then advances by one, up to 4.
            if (GameDataUtils._AllBuffsList[2].mlevel.Equals(0))
            {
                duraTime = GameDataUtils._dashboardData[0].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[0].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(1))
            {
                duraTime = GameDataUtils._dashboardData[1].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[1].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(2))
            {
                duraTime = GameDataUtils._dashboardData[2].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[2].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(3))
            {
                duraTime = GameDataUtils._dashboardData[3].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[3].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(4))
            {
                duraTime = GameDataUtils._dashboardData[4].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[4].Multiple;
            }
            else
            {
                duraTime = GameDataUtils._dashboardData[4].Duration;
                _earningbuff.Multi = (int) GameDataUtils._dashboardData[4].Multiple;
            }

            _earningbuff.duration = duraTime + GameDataUtils._AllBuffsList[2].duration;
            if (GameDataUtils._AllBuffsList[2].mlevel >= 4)
            {
                _earningbuff.mlevel = 4;
            }
            else
            {
                _earningbuff.mlevel += GameDataUtils._AllBuffsList[2].mlevel + 1;
            }

            GameDataUtils._AllBuffsList[2] = _earningbuff; //直接覆盖
        }

        if (Type.Equals("BoostX2"))
        {
            _earningbuff.Multi = 2;
            _earningbuff.isPermanent = true;
            // DpachBuffState adds the multiplier already in slot 1. An existing 2 followed by
            // BoostX3 stores 5.
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("BoostX3"))
        {
            _earningbuff.Multi = 3;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("BoostX4"))
        {
            _earningbuff.Multi = 4;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("CashX4"))
        {
            _earningbuff.Multi = 4;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("CashX8"))
        {
            _earningbuff.Multi = 8;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("CashX16"))
        {
            _earningbuff.Multi = 16;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }
        else if (Type.Equals("CashX32"))
        {
            _earningbuff.Multi = 32;
            _earningbuff.isPermanent = true;
            DpachBuffState(1, _earningbuff);
        }

        if (Type.Equals("SpOutPut"))
        {
            // Only the duration is set here. The effects of these buffs are applied by
            // DispatchBuff or ActualizeRandomSPBuff.
            _earningbuff.duration = (long) GameDataUtils._randomContentSP.SpOutPutTime;
            GameDataUtils._AllBuffsList[3] = _earningbuff; //直接覆盖
        }
        else if (Type.Equals("Lubricant"))
        {
            _earningbuff.duration = (long) GameDataUtils._randomContentSP.LubricantTime;
            GameDataUtils._AllBuffsList[3] = _earningbuff; //直接覆盖
        }
        else if (Type.Equals("Firepower"))
        {
            _earningbuff.duration = (long) GameDataUtils._randomContentSP.FirepowerTime;
            GameDataUtils._AllBuffsList[3] = _earningbuff; //直接覆盖
        }
        else if (Type.Equals("RareMetals"))
        {
            _earningbuff.duration = (long) GameDataUtils._randomContentSP.RareMetalsTime;
            GameDataUtils._AllBuffsList[3] = _earningbuff;
        }
        else if (Type.Equals("Bomb"))
        {
            _earningbuff.duration = (long) GameDataUtils._randomContentSP.BombTime;
            GameDataUtils._AllBuffsList[3] = _earningbuff; //直接覆盖
        }

        // Restarting the three countdowns makes new durations start ticking. Each call also takes
        // one second off every slot at once.
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
    }

    private void DpachBuffState(int buffindex, BaseBuff _Earningbuff)
    {
        // A zero multiplier in the slot counts as empty, so the new buff keeps its own value.
        if (GameDataUtils._AllBuffsList[buffindex].Multi != 0)
        {
            _Earningbuff.Multi += GameDataUtils._AllBuffsList[buffindex].Multi;
        }

        GameDataUtils._AllBuffsList[buffindex] = _Earningbuff; //重新赋值回去
    }

    private void LoopCheckBuffState()
    {
        // Takes one second off ad slot 0 per tick. A buff with 1 s left drops to 0, is replaced by
        // a new BaseBuff, and the chain ends until AddDefineBuff restarts it.
        BaseBuff _earningbuff = GameDataUtils._AllBuffsList[0];
        _earningbuff.duration--;
        if (_earningbuff.duration <= 0)
        {
            GameDataUtils._AllBuffsList[0] = new BaseBuff();
        }
        else
        {
            //广告时间更新
            TimeSpan ts = TimeSpan.FromSeconds(_earningbuff.duration);
            buffDuration = ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
            GameDataUtils._AllBuffsList[0] = _earningbuff;
            _mScheduler.Schedule(LoopCheckBuffState, 1f, "LoopCheckBuffState");
        }
    }

    private void LoopCheckBuffState2()
    {
        BaseBuff _earningbuff = GameDataUtils._AllBuffsList[2];
        _earningbuff.duration--;
        if (_earningbuff.duration <= 0)
        {
            GameDataUtils._AllBuffsList[2] = new BaseBuff();
        }
        else
        {
            //广告时间更新
            TimeSpan ts = TimeSpan.FromSeconds(_earningbuff.duration);
            // Unlike slot 0, days are folded into the hours, so 90061 s reads "25:1:1".
            timeTextBuffADS = ts.Days * 24 + ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
            GameDataUtils._AllBuffsList[2] = _earningbuff;
            _mScheduler.Schedule(LoopCheckBuffState2, 1f, "LoopCheckBuffState2");
        }
    }

    private void LoopCheckBuffState3()
    {
        BaseBuff _earningbuff = GameDataUtils._AllBuffsList[3];
        _earningbuff.duration--;
        // The effects are reverted before the slot is cleared, because RecoverRandomSPBuff reads
        // the buff id from slot 3.
        if (_earningbuff.duration <= 0)
        {
            // 移除的时候把特殊球的数值BUFF给还原
            RecoverRandomSPBuff();
            GameDataUtils._AllBuffsList[3] = new BaseBuff();
        }
        else
        {
            // The special buff timer shows raw seconds, not h:m:s.
            timeTextBuffSP = _earningbuff.duration.ToString();

            GameDataUtils._AllBuffsList[3] = _earningbuff;
            _mScheduler.Schedule(LoopCheckBuffState3, 1f, "LoopCheckBuffState3");
        }
    }

    public void DispatchBuff()
    {
        ActualizeRandomSPBuff();
    }

    private void LoopGameGiftTime()
    {
        // Seconds since midnight: at 12:00:00 that is 43200, so the value is about 0.5. The
        // countdown text is not zero-padded.
        int nowTime = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        gameGiftTimeValue = 1.0f - nowTime / 86399f;
        gameGiftTime = (23 - DateTime.Now.Hour) + ":" + (59 - DateTime.Now.Minute) + ":" + (59 - DateTime.Now.Second);

        // A day key built from the unpadded year, month and day. A change of key marks a new gift
        // day.
        string m_dateTime = DateTime.Now.Year + "" + DateTime.Now.Month + "" + DateTime.Now.Day;

        if (GameDataUtils.giftDateTime != m_dateTime)
        {
            // On the very first run the gift starts at 0. After that, each new day rotates giftID
            // through 0, 1, 2 and back to 0, resets hasGoneGift and logs an Appear event for the
            // new gift.
            if (GameDataUtils.giftDateTime == string.Empty)
            {
                GameDataUtils.giftID = 0;
            }
            else
            {
                GameDataUtils.giftID++;
                GameDataUtils.giftID %= 3;
            }

            GameDataUtils.giftDateTime = m_dateTime;
            GameDataUtils.hasGoneGift = false;
            GameAnalyticsRecord("Appear");
            CEventMonitor<CEventObj>.DisPatchEvent("UpdateGiftItemInfo");
        }

        CEventMonitor<CEventObj>.DisPatchEvent("GameGiftState"); //监听礼包状态

        _mScheduler.Schedule(LoopGameGiftTime, 1f, "LoopGameGiftTime");
    }

    /* Designs Add  游戏分析统计埋点  */

    public void GameAnalyticsRecord(string eventSuffix)
    {
        // Maps giftID 0, 1 and 2 to their analytics prefixes. Any other value sends nothing.
        switch (GameDataUtils.giftID)
        {
            case 0:
                SDKSupervisorDemo.GADesignEvent("Gift600_" + eventSuffix);
                break;
            case 1:
                SDKSupervisorDemo.GADesignEvent("Gift300_" + eventSuffix);
                break;
            case 2:
                SDKSupervisorDemo.GADesignEvent("Gift1500_" + eventSuffix);
                break;
        }
    }

    // 随机事件时间控制
    private void LoopRandomEventSPApper()
    {
        // During guidance the counter is frozen but the loop keeps running. With StartTime 60 and
        // StartTimeMult 30, offers come when the counter reaches 60, then 90, then 120, each only
        // if no special buff is running.
        if (!GameDataUtils.IsinGuidance)
        {
            if (_currentEventSPApper >= GameDataUtils._randomContentSP.StartTime +
                GameDataUtils._randomContentSP.StartTimeMult * appearTime
                && GameDataUtils._AllBuffsList[3].duration <= 0)
            {
                // appearTime rises even when no video ad is available, so that offer is skipped
                // and the next threshold moves on anyway.
                if (SDKSupervisorDemo._ins.HasVideoADS)
                    CEventMonitor<CEventObj>.DisPatchEvent("AppearSpBUff");
                appearTime += 1;
            }

            _currentEventSPApper += 1;
        }

        _mScheduler.Schedule(LoopRandomEventSPApper, 1f, "LoopRandomEventSPApper");
    }

    // 成就系统的提示监听
    public void LoopCheckAchievementState()
    {
        // Re-checks achievements every 2 s and keeps the achievement badge up to date.
        CheckAchievementState();
        _mScheduler.Schedule(LoopCheckAchievementState, 2f, "LoopCheckAchievementState");
    }

    public void CheckAchievementState()
    {
        // For each achievement, isMAX is set once the level reaches the last reward index, and it
        // is never cleared here. canGather is recomputed from the matching tracked counter. An id
        // that matches no case is never gatherable. The badge shows when any entry can be
        // gathered.
        AchievemrntEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData curr = GameDataUtils._currentAchievementsDatas[i];
            AchievementOptionData _option = GameDataUtils._achievementsData[i];
            WorldAchievementsData info = GameDataUtils._worldAchievementsDatas[_option._StrID];
            if (curr._mLevel >= info.ReworldNum.Length - 1)
            {
                _option.isMAX = true;
            }

            _option.canGather = false;

            switch (curr._StrID)
            {
                case "Curshed":
                    if (GameDataUtils._achievementBuriedPoint._CurshedNum >= curr._targetNum)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "TapAndBreak":
                    if (GameDataUtils._achievementBuriedPoint._TapAndBreak >= curr._targetNum)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "GatherIncome":
                    if (GameDataUtils._achievementBuriedPoint._GatherIncome >= curr._targetNum)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                // The target is scaled, so a target of 5 needs 5000 lifetime cash.
                case "LifeTimeCash": // x1000
                    if (GameDataUtils._achievementBuriedPoint._LifeTimeCash >= curr._targetNum * 1000)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "TimeInApp":
                    if (GameDataUtils._achievementBuriedPoint._TimeInApp >= curr._targetNum)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "BoostTime":
                    if (GameDataUtils._achievementBuriedPoint._BoostTime >= curr._targetNum)
                    {
                        _option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
            }

            GameDataUtils._achievementsData[i] = _option;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowAchievementTips", AchievemrntEventObj);
    }


    public void OnlevelUpState()
    {
        // Does nothing until experience reaches the current threshold. Experience is then reset to
        // 0 rather than carried over, the threshold is recomputed through MultiplyBigInteger with
        // 1350, and the gather window opens with caculateUnLuckType() × 550.
        if (GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp)
        {
            return;
        }

        GameDataUtils._currentLevelMaxExp =
            GameDataUtils.MultiplyBigInteger(GameDataUtils._currentLevelMaxExp, 1350);
        GameDataUtils._currentLevel++;
        GameDataUtils._currentExp = 0;
        GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp) + 0;
        GameController._instance.OpenUIGather(
            GameController._instance.caculateUnLuckType() * 550, true);
    }

    #endregion

    #region BoomBall

    private void ActualizeRandomSPBuff()
    {
        // Applies the effects of the active special buff. SpOutPut and RareMetals have no case
        // here.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            switch (GameDataUtils._AllBuffsList[3].StrID)
            {
                case "Bomb":
                    // 加快球的产量 PropTesting
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData * 0.2f;
                    if (GameDataUtils.LoopCreateBallTime < 0.5f)
                    {
                        GameDataUtils.LoopCreateBallTime = 0.5f;
                    }

                    break;
                case "Lubricant":
                    // Holds the machine at full boost. Click decay and cooldown are cancelled so
                    // they cannot undo it, and the crusher and clip are set to the same values a
                    // capped click boost uses, with Time.timeScale 2.
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                    {
                        _motionClip.Speed = 6.5f;
                    }
                    else
                    {
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData +
                                            GameDataUtils._currentPartDatas[1]._mPartData *
                                            GameDataUtils._accelerate._PressLimitMultiple;
                    }

                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2f;
                    _dPlateing.CallSpeedChangeOnly();

                    _dPlateing.SetTeethAlpha(1f);
                    _motionClip.SetColorAlpha(1f);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
                // Firepower combines the faster spawning of Bomb with the full boost of Lubricant.
                case "Firepower":
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData * 0.2f;
                    if (GameDataUtils.LoopCreateBallTime < 0.5f)
                    {
                        GameDataUtils.LoopCreateBallTime = 0.5f;
                    }

                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                    {
                        _motionClip.Speed = 6.5f;
                    }
                    else
                    {
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData +
                                            GameDataUtils._currentPartDatas[1]._mPartData *
                                            GameDataUtils._accelerate._PressLimitMultiple;
                    }

                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2f;
                    _dPlateing.CallSpeedChangeOnly();

                    _dPlateing.SetTeethAlpha(1f);
                    _motionClip.SetColorAlpha(1f);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
            }
        }
    }

    private void RecoverRandomSPBuff()
    {
        // Reverts the effects using the buff id still stored in slot 3, reading base values from
        // _currentPartDatas and teenthClipPosData. SpOutPut restores speeds and the interval but
        // leaves colours and time scale as they are, and RareMetals has no case.
        switch (GameDataUtils._AllBuffsList[3].StrID)
        {
            case "Bomb":
                // 降低球的产量 PropTesting
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                break;
            case "Lubricant":
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();

                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0f);
                _motionClip.SetColorAlpha(0f);
                btnCount = 0;
                Time.timeScale = 1f;
                break;
            case "SpOutPut":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                break;
            case "Firepower":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;

                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();

                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0f);
                _motionClip.SetColorAlpha(0f);
                btnCount = 0;
                Time.timeScale = 1f;
                break;
        }
    }

    public bool AllowUpdateBuffInfo()
    {
        // Returns false only while SpOutPut or Firepower is active, which is when UpdatePartsData
        // must not overwrite the buffed speeds and interval.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut") ||
                GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))

            {
                return false;
            }
        }

        return true;
    }

    private void PlayerRandomBuffAnimator(int outPutIndex)
    {
        // Plays the "_1" output animation from its start on layer 0 while the slot-3 id is
        // SpOutPut or Firepower. Only the id is checked, not the remaining duration. The animator
        // array has to cover every unlocked output index.
        if (_projectOutPosList.outSpriteAnimator.Length > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID != null)
            {
                if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut") ||
                    GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001_1", 0, 0);
                }
                else
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001", 0, 0);
                }
            }
            else
            {
                _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001", 0, 0);
            }
        }
    }

    #endregion

    public void CalculateVedioUpgradeTime()
    {
        // A one-second countdown. Setting 30 then calling this gives 29 at once, and the chain
        // stops itself once the timer is 0.
        if (vedioTimer > 0)
        {
            vedioTimer -= 1;
        }
        else
        {
            GameController._instance.mLogicScheduler.UnSchedule("CalculateVedioUpgradeTime");
            return;
        }

        GameController._instance.mLogicScheduler.Schedule(CalculateVedioUpgradeTime, 1f, "CalculateVedioUpgradeTime");
    }

    private bool CreateBombCar()
    {
        // Returns true when the roll is at or below BombAppear, so a BombAppear of 0.1 makes about
        // one spawned ball in ten a bomb.
        bombRoll = UnityEngine.Random.Range(0f, 1f);
        if (bombRoll <= GameDataUtils._randomContentSP.BombAppear)
        {
            return true;
        }

        return false;
    }
}
