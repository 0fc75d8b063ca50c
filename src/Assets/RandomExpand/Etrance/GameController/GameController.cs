/*
 * Drives the main game scene as a singleton MonoBehaviour: it wires up components and data loading
 * in Awake, opens the main panel in Start, and then ticks its LogicScheduler once per frame. Each
 * panel opener passes a name, prefab path and open mode to PanelManager, then calls an init method
 * on the returned panel. A seconds counter advanced in LateUpdate gates the rating prompt. On
 * pause or quit a timestamp is stored in PlayerPrefs; on start or refocus CheckGatherShow turns
 * the gap into an offline gold reward, and on pause WhenKillSendMesg reports bucketed activity
 * counters to analytics.
 */
using UnityEngine;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the latest instance; other code reaches the controller through it.
    /// </summary>
    public static GameController _instance;

    public ShakeCamera shakeCamera;

    [HideInInspector]
    public Purchaser m_Purchaser;

    /// <summary>
    /// Count of Update calls so far; it is handed to the scheduler before it is incremented, so the
    /// first tick sees 0.
    /// </summary>
    [HideInInspector]
    public int logicLoopIndex {
        get {
            return mLogicLoopIndex;
        }
    }

    private int mLogicLoopIndex = 0;

    public LogicScheduler mLogicScheduler = new LogicScheduler();


    [HideInInspector]
    public PanelManager pm;

    [HideInInspector]
    public BaseView currentView;

    [HideInInspector]
    public AudioSource m_AudioSource;

    public bool m_EditTest = false;

    public AudioSource audioCtrl;

    public MapRoot _mapRoot;

    [HideInInspector]
    public WebRequestMonitor _webRequestMonitor;

    private CommonFlowEventMonitor _eventMonitor;

    void Awake()
    {
        _instance = this;
        m_Purchaser = this.GetComponent<Purchaser>();
        _webRequestMonitor = this.GetComponent<WebRequestMonitor>();
        // Targets TimeHelper.GameIndex frames per second, which LateUpdate relies on by counting
        // one second every GameIndex frames. vSyncCount is set to 0 because Unity ignores
        // targetFrameRate while vsync is on.
        Application.targetFrameRate = TimeHelper.GameIndex;
        QualitySettings.vSyncCount = 0;
        //多点触控
        Input.multiTouchEnabled = false;
        m_AudioSource = GetComponent<AudioSource>();
        // Data loading starts before initGameCtrl, so it is already under way when the map root is
        // initialised.
        LoadDB();
        initGameCtrl();
    }

        private void initGameCtrl()
    {
        pm = PanelManager.instance;
        _eventMonitor = new CommonFlowEventMonitor();
        _mapRoot.initMapRoot();
    }

    private void Start()
    {
        // The main panel is opened before the offline reward check, which may open the gather
        // panel.
        OpenUIMainFactory();
        //当玩家再次进入游戏时，查询玩家非使用状态下更新的机器人奖，并且当奖励的时间多10秒以上才弹框
        CheckGatherShow();
    }

    private void Update()
    {
        // The scheduler runs with the current index, then the index advances.
        OnLocalLoop();
        mLogicLoopIndex++;
    }
    private void OnLocalLoop()
    {
        mLogicScheduler.OnLoginLoop(mLogicLoopIndex);
    }
    void LoadDB()
    {
        SDKSupervisorDemo._ins._dBManager.StartLoading();
    }

    /// <summary>
    /// 移除一个Trriger事件
    /// </summary>
    /// <param name="eventTri"></param>
    public void RemoveEventTrigger(EventTrigger eventTri)
    {
        eventTri.triggers.Clear();
    }
    /// <summary>
    /// 递加个Trigger事件（主要对扩展性）
    /// </summary>
    /// <param name="eventTri"></param>
    /// <param name="eventType"></param>
    /// <param name="myFunction"></param>
    public void AddEventTrigger(EventTrigger eventTri, EventTriggerType eventType, Callback<BaseEventData> myFunction)
    {
        // Each call appends a new entry, so registering the same event type twice makes both
        // callbacks fire; RemoveEventTrigger clears all entries at once.
        EventTrigger.Entry trigEntry = new EventTrigger.Entry()
        {
            eventID = eventType
        };

        // Wraps the Callback delegate in a UnityAction, the type the entry's UnityEvent accepts.
        UnityEngine.Events.UnityAction<BaseEventData> methodBack = new UnityEngine.Events.UnityAction<BaseEventData>(myFunction);
        trigEntry.callback.AddListener(methodBack);
        eventTri.triggers.Add(trigEntry);
    }
    public void AddEventTrigger(Transform insObject, EventTriggerType eventType, Callback<BaseEventData> myFunction)
    {
        // The transform must already carry an EventTrigger; none is added here.
        EventTrigger eventTri = insObject.GetComponent<EventTrigger>();
        AddEventTrigger(eventTri, eventType, myFunction);
    }

    /// <summary>
    /// 是否未联网
    /// </summary>
    /// <returns></returns>
    public bool NotNetWork()
    {
        return Application.internetReachability == NetworkReachability.NotReachable ? true : false;
    }

    public void OpenUIMainFactory()
    {
        pm.OpenPanel<UIMainFactory>("UIMainFactory", "Prefabs/UI/UIMainFactory", OpenPanelType.Open_Mul);
    }

    public void OpenUIGather(BigInteger money,bool isCollect)
    {
        // A non-collect gather panel is suppressed while the offline panel flag is set; collect
        // requests always go through.
        if(!isCollect && GameDataUtils.isInOfflinePanel)
        {
            return;
        }
        pm.OpenPanel<UIGather>("UIGather", "Prefabs/UI/UI_Gather", OpenPanelType.Open_NotDisable).OnShow(money, isCollect);
    }

    public void OpenUIGather(BigInteger money)
    {
        pm.OpenPanel<UIGather>("UIGather", "Prefabs/UI/UI_Gather", OpenPanelType.Open_NotDisable).OnShowFastCash(money);
    }

    public void OpenUILuck(RandomContentText tex)
    {
        pm.OpenPanel<UILuck>("UILuck", "Prefabs/UI/UI_Luck", OpenPanelType.Open_NotDisable).ShowInit(tex);
    }

    public void OpenUILevelUpgrade(int UpIndex, BigInteger currentMoney, BigInteger upgradedMoney, BigInteger nextLevelMoney)
    {
        pm.OpenPanel<UILevelUpgrade>("UILevelUpgrade", "Prefabs/UI/UI_LevelUpgrade", OpenPanelType.Open_NotDisable).ShowLevelUpgradePanel(UpIndex, currentMoney, upgradedMoney, nextLevelMoney);
    }

    public void OpenUISetting() {
        pm.OpenPanel<UI_SettingPlane>("UI_SettingPlane", "Prefabs/UI/UI_Setting", OpenPanelType.Open_NotDisable).Onshow();
    }

    public void OpenUIGameGift(GiftsItemsData giftInfo)
    {
        pm.OpenPanel<UIGameGift>("UIGameGift", "Prefabs/UI/UIGameGift", OpenPanelType.Open_NotDisable).InitGameGiftInfo(giftInfo);
    }

    public void OpenUIAchievements()
    {
        pm.OpenPanel<UIAchievements>("UIAchievements", "Prefabs/UI/UI_Achievements", OpenPanelType.Open_NotDisable).OnShow();
        // Dispatched after opening so the achievements panel can refresh its scroll items.
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
    }

    public void OpenEUAgreement()
    {
        pm.OpenPanel<EUAgreement>("EUAgreement", "Prefabs/UI/EUAgreement", OpenPanelType.Open_NotDisable);
    }

    public CircleGuidanceController OpenGuidanceUICtrl(Image target)
    {
        CircleGuidanceController guidanceCtrl = null;
        guidanceCtrl = pm.OpenPanel<CircleGuidanceController>("UIGuidanceMask", "Prefabs/UI/UIGuidanceMask", OpenPanelType.Open_NotDisable);
        // hasClick is reset to null before the mask is sized to the target, so the caller sets it
        // on the returned controller.
        guidanceCtrl.hasClick = null;
        guidanceCtrl.InitTargetSize(target);
        return guidanceCtrl;
    }

    public void OpenUIGuidedScore()
    {
        // The prompt is skipped while either of these two flags is set.
        if (GameDataUtils.isHasGuidedScore)
        {
            return;
        }

        if (GameDataUtils.isShowGuidedScore)
        {
            return;
        }
        //进入游戏约 2 分钟后才会显示引导打分弹窗。
        if (isTwomine)
        {
            mCheckOpenUIGuidedScoreState();
        }
        else
        {
            // Any pending check is removed first, so repeated calls leave a single scheduled
            // check. The delay is the rest of the 120 counted seconds, e.g. 75 when secondsInGame
            // is 45.
            mLogicScheduler.UnSchedule("mCheckOpenUIGuidedScoreState");
            mLogicScheduler.Schedule(mCheckOpenUIGuidedScoreState, 120 - secondsInGame, "mCheckOpenUIGuidedScoreState");
        }
    }

    private void mCheckOpenUIGuidedScoreState()
    {
        // Gives up once isGuidedScoreClose exceeds 6, or when there is no network.
        if (GameDataUtils.isGuidedScoreClose > 6)
            return;
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        pm.OpenPanel<UIGuidedScore>("UIGuidedScore", "Prefabs/UI/UIGuidedScore", OpenPanelType.Open_NotDisable).OnShow(false);
    }

    /// <summary>
    /// Unlike OpenUIGuidedScore, this ignores the timer, the showing flag, the close count and
    /// network state, and passes true to OnShow.
    /// </summary>
    public void OpenUIGuidedScoreOnly()
    {
        if (GameDataUtils.isHasGuidedScore)
        {
            return;
        }

        pm.OpenPanel<UIGuidedScore>("UIGuidedScore", "Prefabs/UI/UIGuidedScore", OpenPanelType.Open_NotDisable).OnShow(true);
    }

    public void OpenUIRandomEventSP(RandomContentText _randomContentText,Sprite buffSprite)
    {
        pm.OpenPanel<UIRandomEventSP>("UI_RandomEventSP", "Prefabs/UI/UI_RandomEventSP", OpenPanelType.Open_NotDisable).InitRandomEventSP(_randomContentText, buffSprite);
    }

    public void OpenUIDashboard() {
        pm.OpenPanel<UIDashboard>("UIDashboard", "Prefabs/UI/UIDashboard", OpenPanelType.Open_NotDisable).InitNeedleState();
    }


    /// <summary>
    /// 当前经验（值再大也不可能超过最大值）
    /// </summary>
    /// <param name="money"></param>
    public void AddCurrentExpUnit(BigInteger money)
    {
        // Caps experience at the level maximum: current 80, max 100 and money 50 gives 100, not
        // 130.
        if (GameDataUtils._currentExp + money > GameDataUtils._currentLevelMaxExp)
        {
            GameDataUtils._currentExp = GameDataUtils._currentLevelMaxExp;
        }
        else
        {
            GameDataUtils._currentExp += money;
        }
    }

    /// <summary>
    /// 当程序退出时，保存下时间 
    /// </summary>
    void OnApplicationQuit()
    {
        SaveGatherTime();
    }
    /// <summary>
    /// 当游戏再次进入游戏后
    /// </summary>
    /// <param name="focusStatus"></param>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            CheckGatherShow();
        }
    }

    /// <summary>
    /// 当游戏消无声息时，保存下时间 强杀APP
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        // On pause the timestamp and database are saved, and counters are reported only when no
        // ad, stop panel, guidance or rating prompt is active.
        if (pauseStatus)
        {
            SaveGatherTime();
            SDKSupervisorDemo._ins._dBManager.SaveData();
            if (!SDKSupervisorDemo._ins.ADSPlaying && !GameDataUtils.isShowStop && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
            {
                WhenKillSendMesg();
            }
        }
    }

    /// <summary>
    /// Set once secondsInGame reaches 120 and never cleared.
    /// </summary>
    private bool isTwomine;

    private int secondsInGame;
    private void LateUpdate()
    {
        // With the frame rate targeted at GameIndex, every GameIndex-th frame counts as one second
        // for both the achievement timer and secondsInGame; slower frames stretch these seconds.
        if (Time.frameCount % TimeHelper.GameIndex == 0)
        {
            GameDataUtils._achievementBuriedPoint._TimeInApp++;
            secondsInGame++;
            if (secondsInGame.Equals(120))
            {
                isTwomine = true;
            }
        }
    }


    /// <summary>
    /// Maps each map-root counter to a bucket from 0 to 5 and sends one analytics event per
    /// counter. Boost and vehicle level-up share the limits 0, 5, 10, 30 and 60, so 7 boosts sends
    /// "2" and 61 sends "5". Upgrade level-ups use the limits 0, 2, 5, 10 and 30.
    /// </summary>
    private void WhenKillSendMesg()
    {
        if (_mapRoot.Boost_Num <= 0)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "0" });
        }
        else if (_mapRoot.Boost_Num > 0 && _mapRoot.Boost_Num <= 5)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "1" });
        }
        else if (_mapRoot.Boost_Num > 5 && _mapRoot.Boost_Num <= 10)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "2" });
        }
        else if (_mapRoot.Boost_Num > 10 && _mapRoot.Boost_Num <= 30)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "3" });
        }
        else if (_mapRoot.Boost_Num > 30 && _mapRoot.Boost_Num <= 60)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "4" });
        }
        else
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_Boost_Num", new string[] { "5" });
        }

        if (_mapRoot.VehicleLvUp_Num <= 0)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "0" });
        }
        else if (_mapRoot.VehicleLvUp_Num > 0 && _mapRoot.VehicleLvUp_Num <= 5)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "1" });
        }
        else if (_mapRoot.VehicleLvUp_Num > 5 && _mapRoot.VehicleLvUp_Num <= 10)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "2" });
        }
        else if (_mapRoot.VehicleLvUp_Num > 10 && _mapRoot.VehicleLvUp_Num <= 30)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "3" });
        }
        else if (_mapRoot.VehicleLvUp_Num > 30 && _mapRoot.VehicleLvUp_Num <= 60)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "4" });
        }
        else
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_VehicleLvUp_Num", new string[] { "5" });
        }

        if (_mapRoot.UpgradesLvUp_Num <= 0)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "0" });
        }
        else if (_mapRoot.UpgradesLvUp_Num > 0 && _mapRoot.UpgradesLvUp_Num <= 2)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "1" });
        }
        else if (_mapRoot.UpgradesLvUp_Num > 2 && _mapRoot.UpgradesLvUp_Num <= 5)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "2" });
        }
        else if (_mapRoot.UpgradesLvUp_Num > 5 && _mapRoot.UpgradesLvUp_Num <= 10)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "3" });
        }
        else if (_mapRoot.UpgradesLvUp_Num > 10 && _mapRoot.UpgradesLvUp_Num <= 30)
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "4" });
        }
        else
        {
            SDKSupervisorDemo.GADesignEvent("WhenKill_UpgradesLvUp_Num", new string[] { "5" });
        }

        // Counters are reset after reporting, so the next pause reports only activity since this
        // one.
        _mapRoot.Boost_Num = 0;
        _mapRoot.VehicleLvUp_Num = 0;
        _mapRoot.UpgradesLvUp_Num = 0;
    }
    /// <summary>
    /// 查询玩家非使用状态下更新的机器人奖，并且当奖励的时间多10秒以上才弹框
    /// </summary>
    private void CheckGatherShow()
    {
        // PlayerPrefs returns an empty string for a missing key, so nothing happens until
        // SaveGatherTime has run once.
        if (PlayerPrefs.GetString("GatherImdex").Equals(string.Empty) || PlayerPrefs.GetString("GatherImdex") == null)
            return;
        long nowTime = NowTimeIndex();
        long savedTime= long.Parse(PlayerPrefs.GetString("GatherImdex"));

        if(savedTime<=0)
        {
            return;
        }

        // Elapsed time since the last save, in the units of TimeHelper.ConvertDateTimeInt. It is
        // published to GameDataUtils and used to shorten buffs even when no reward is given.
        long timeD_value = nowTime - savedTime;

        GameDataUtils.timeD_value = timeD_value;
        _mapRoot.ReduceAllBuffTime();
        //如果关闭时候有全屏广告 则不需要计算离线奖励
        if (!SDKSupervisorDemo._ins.ADSPlaying &&!GameDataUtils.isShowStop && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
        {
            //*********** 离线奖励相关数据 *************************************
            if (timeD_value >= 10)
            {
                // Gaps under 10 give nothing, and longer gaps are capped at 86400, so a gap of
                // 100000 pays the same as 86400.
                if (timeD_value >= 86400)
                {
                    timeD_value = 86400; //离线时间大于24小时按24小时计算
                }
                BigInteger getGold = 0;
                // The reward is the per-unit rate from caculateUnLuckType times the capped gap,
                // times buff 2's multiplier while that buff lasts. Upgraded areas priced 50 and 30
                // give 80*2 = 160, so a gap of 600 gives 96000, or 192000 with a multiplier of 2.
                getGold = caculateUnLuckType();
                getGold *= timeD_value;
                if (GameDataUtils._AllBuffsList[2].duration > 0)
                {
                    if(GameDataUtils._AllBuffsList[2].Multi.Equals(0))
                    {
                        Debug.LogError("---------怎么是 zero' ----------");
                    }
                    else
                    {
                        getGold *= GameDataUtils._AllBuffsList[2].Multi;
                    }
                }

                // A zero reward opens no panel, as happens when no area is upgraded.
                bool noGold = getGold.Equals(new BigInteger(0));
                if (noGold == false)
                {
                    OpenUIGather(getGold,false);
                }
            }
            // The timestamp is refreshed only when all the blocking flags are clear; otherwise the
            // old timestamp stays and the next check measures from it.
            SaveGatherTime();
        }
    }

    /// <summary>
    /// 计算公式： （已升级区域收集到的金币之和）* （已升级区域的数量）
    /// </summary>
    /// <returns></returns>
    public BigInteger caculateUnLuckType()
    {
        // Empty data, or data with no upgraded area, gives 0, since both the sum and the count
        // stay 0.
        BigInteger gold = 0;
        int num = 0;
        for (int i = 0;i< GameDataUtils._ballOptionData.Count;i++)
        {
            OptionData data = GameDataUtils._ballOptionData[i];
            if(data.IsUpgrades)
            {
                gold += data._mlebelPrice;
                num++;
            }
        }

        return gold * num;
    }

    /// <summary>
    /// 保存游戏时间间隔
    /// </summary>
    private void SaveGatherTime()
    {
        long nowTime = NowTimeIndex();
        // Stored as a decimal string, which CheckGatherShow parses back with long.Parse.
        PlayerPrefs.SetString("GatherImdex",nowTime+string.Empty);
    }
    /// <summary>
    /// 获取调用SaveGatherTime时的时间
    /// </summary>
    /// <returns></returns>
    private long NowTimeIndex()
    {
        return TimeHelper.ConvertDateTimeInt(DateTime.Now);
    }
}
