/*
 * Runs the main game screen. Awake finds its widgets by hierarchy path and wires clicks on the
 * buttons and the five sliding side panels. Start subscribes handlers to named events on
 * CommonFlowEventMonitor, fills in the first money and diamond texts, and starts loops that
 * reschedule themselves on the shared LogicScheduler. Money, diamonds, experience and buffs live
 * in static GameDataUtils members; the handlers and the per-frame Update read them and redraw
 * either the top panel or, once isLevelMode is set, the UILevelUp panel. Each side panel's Mask
 * raycastTarget doubles as its open flag: false while the panel is out, true after it is
 * retracted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using CommonWorkFlow;
using UnityEngine.EventSystems;
using static GameDataUtils;
using CommonWorkFlow.UIBase;
using static CommonWorkFlow.AchievementConfig;

/// <summary>
/// 游戏的主界面
/// </summary>
public class UIMainFactory : BaseView
{

    /// <summary>
    /// Multiplies the stored money by 1,000,000 through MultiplyBigInteger and writes the result
    /// back. It refreshes no text itself, so the display changes only when a later money event or
    /// loop redraws it.
    /// </summary>
    public void AddGlodBtn()
    {
       GameDataUtils._currentMoney =  MultiplyBigInteger(GameDataUtils._currentMoney,new BigInteger(1000000));

    }
    /// <summary>
    /// Tweens for the Settings, Shop, Boost, Upgrades and Vehicle panels: PlayForward slides a
    /// panel out and PlayReverse slides it back.
    /// </summary>
    HCTweenRectTranPosition _rectSetting;//右侧菜单
    HCTweenRectTranPosition _rectShop;
    HCTweenRectTranPosition _rectBoost;
    HCTweenRectTranPosition _rectUpgrades;
    HCTweenRectTranPosition _rectVehicle;
    /// <summary>
    /// Each panel's Mask raycastTarget is its open flag. MovingRectCheck sets it false when the
    /// panel opens and RectPlayReverse sets it true when it closes, so MovingRectCheck reads these
    /// five flags to find the open panel.
    /// </summary>
    Image _rectSettingMask;
    Image _rectShopMask;
    Image _rectBoostMask;
    Image _rectUpgradesMask;
    Image _rectVehicleMask;
    /// <summary>
    /// List controllers inside each panel's Panel_Settings. RectPlayReverse resets their content
    /// position when their panel closes, and the vehicle one also supplies the second target of the
    /// vehicle guidance.
    /// </summary>
    CustonScrollCtrl vehicleScrollCtrl;
    PatrsCustonScrollCtrl patrsCustonScrollCtrl;
    SettingsCustonScrollCtrl settingsCustonScrollCtrl;
    BoostCustonScrollCtrl boostCustonScrollCtrl;
    ShopCustonScrollCtrl shopCustonScrollCtrl;
    Text _currentMoney;//当前金钱
    Text _collectMoney;//可收集的金钱
    Text _currentDiamond;//当前钻石
    Text _collectTopTips;//金币提示
    Button _collectBtn;//收集按钮
    /// <summary>
    /// Level-mode copy of the money text under UITop/UILevelUp. While isLevelMode is true, the
    /// money handlers write here with getUnitSpaceString instead of writing the top-panel text.
    /// </summary>
    Text _currentMoney2;//当前金钱

    Text _collectLevel;//当前等级
    Text _currentDiamond2;//当前钻石
    Button _LevelUpBtn;//升级按钮
    /// <summary>
    /// Experience bar of the level-up panel. Awake sets it to 0, and LoopShowCollectStr sets it in
    /// level mode, enabling _LevelUpBtn once it reaches 1.
    /// </summary>
    Image _FillImage;
    Animation _collectBtnAnim;
    Animation _AddSpeedBtnAnim;
    Animation _LevelUpBtnAnim;
    Button _AddSpeedBtn;
    Button _buttonLevelMode;
    /// <summary>
    /// Taken from GameController in Awake; it runs the tip clearing, the 0.5 s collect loop and the
    /// random-buff countdown.
    /// </summary>
    LogicScheduler _mScheduler;
    Image upTipPart;//最右侧提示
    Image upTipsBall;//最右侧提示
    /// <summary>
    /// Views found in child order under MultipleList. Update maps view 0 to buff 0, view 1 to buff
    /// 1 and view 2 to buff 3, so the child order in the hierarchy must match.
    /// </summary>
    UI_BuffView[] uI_BuffViews;
    /// <summary>
    /// 成就按钮
    /// </summary>
    Image uiAchievementNormal;
    Image uiAchievementHas;
    Animation uiAchievementAnim;
    Animation uiDashboardAnim;
    Animation uiGameGiftAnim;
    /// <summary>
    /// 技能更新提醒
    /// </summary>
    Image UpgradesExclamation;
    /// <summary>
    /// 小车更新提醒
    /// </summary>
    Image VehicleExclamation;
    /// <summary>
    /// 警报界面
    /// </summary>
    Image AlarmTips;
    float _maxRectRightOut = 1110;
    /// <summary>
    /// Tint for the alarm icon while the factory flow state is anything other than NormalFlow;
    /// Update sets the icon to Color.clear otherwise.
    /// </summary>
    Color alarmColor = HexColor.HexToColor("F33D3DFF");

    /// <summary>
    /// 镜头缩放控制
    /// </summary>
    DropCameraScroll DropCtrl;
    /// <summary>
    /// Every Animation on the speed button and its children, including the button's own.
    /// GetComponentsInChildren includes components on the same GameObject, so CheckAnimaPlayingAble
    /// passes over the button's own clip while it is playing.
    /// </summary>
    Animation[] btnClickAnim;
    RectTransform tranTop;
    RectTransform randomEventSPtrans;
    Image randomEventSPFill;
    Image randomEventSPBuffImage;
    /// <summary>
    /// Targets for the coin and diamond flight animations, set in OnEnter and passed to
    /// PlayCoinAnimation by ShowCoinAnimation.
    /// </summary>
    Vector2 endDiamondPos;
    Vector2 endCoinPos;
    SingleParticleSysCtrl[] diamondCollectEffects;
    SingleParticleSysCtrl[] coinCollectEffects;
    public GatherAnimationController _coinAnimation;
    Transform needleTransform;
    Animation needleAnim;
    //each buffLevel need to turn how many angle 
    float[] needleAngleArrays = new float[] { 78f, 42.5f, 0, -42.5f, -78f};
    Text mutipleDashText;
    Text timeDashText;
    GameObject dashWindow1;
    GameObject dashWindow2;

    /// <summary>
    /// Gift icon. Its status0 child is shown when hasGoneGift is set; otherwise status1 is shown
    /// with its fill image set to the gift timer value.
    /// </summary>
    GameObject GameGift;
    GameObject giftStatus0;
    GameObject giftStatus1;
    Image giftFillAmountImage;
    /// <summary>
    /// Chooses between the top-panel and level-up texts in every money handler. In level mode it
    /// also makes UpdateOnlyCollectMoney bank collect money at once. OnLevelMode sets it.
    /// </summary>
    public bool isLevelMode;
    /// <summary>
    /// Full duration of the active random buff; Update divides the remaining duration by it to get
    /// the icon's fill.
    /// </summary>
    private float buffallAmount;
    /// <summary>
    /// Keys of the weight map, rebuilt on every RandomSpBUff call so the keys can be walked by
    /// index.
    /// </summary>
    private List<string> allWeightStr = new List<string>();
    /// <summary>
    /// Moves the top bar down by an offset chosen by exact screen size. Only these seven width and
    /// height pairs match; any other size gets -156. For example, 1125x2436 gives an anchored y of
    /// -356. It then sets the coin and diamond flight targets.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        tranTop = transform.Find("UITop").GetComponent<RectTransform>();
        if (Screen.width == 720 && Screen.height == 1520)
        {
            tranTop.anchoredPosition = Vector2.up * -320;

        }
        else if (Screen.width == 1080 && Screen.height == 2160)
        {
            tranTop.anchoredPosition = Vector2.up * -268;
        }
        else if (Screen.width == 1080 && Screen.height == 2248)
        {
            tranTop.anchoredPosition = Vector2.up * -310;
        }
        else if (Screen.width == 1080 && Screen.height == 2316)
        {
            tranTop.anchoredPosition = Vector2.up * -340;
        }
        else if (Screen.width == 1080 && Screen.height == 2280)
        {
            tranTop.anchoredPosition = Vector2.up * -320;
        }
        else if (Screen.width == 1125 && Screen.height == 2436)
        {
            tranTop.anchoredPosition = Vector2.up * -356;
        }
        else if (Screen.width == 1440 && Screen.height == 2880)
        {
            tranTop.anchoredPosition = Vector2.up * -268;
        }
        else
        {
            //other phone
            tranTop.anchoredPosition = Vector2.up * -156;

        }
        endDiamondPos = new Vector2(-2.9f, 6.27f);
        endCoinPos = new Vector2(-1.13f, 4.9f);

    }
    /// <summary>
    /// Every lookup here uses a fixed child path. If a child is renamed, Find returns null and the
    /// chained GetComponent call throws. Awake runs before Start, so all fields are set before
    /// Start's handlers and loops can use them.
    /// </summary>
    private void Awake()
    {
        _quckText = transform.Find("QuckClickBtn/ClickBtn/Text").GetComponent<Text>();
        _topGathertex = transform.Find("UITop/TopPanle/Button_Collect/Text_Collet").GetComponent<Text>();
        _dashboradTex = transform.Find("Dashboard/Window1/Text").GetComponent<Text>();
        _shopTex = transform.Find("UIRL/CommodityPanelGroup/Shop/Button_Settings/Text_Title").GetComponent<Text>();
        _boostTex = transform.Find("UIRL/CommodityPanelGroup/Boost/Button_Settings/Text_Title").GetComponent<Text>();
        _upgradesTex = transform.Find("UIRL/CommodityPanelGroup/Upgrades/Button_Settings/Text_Title").GetComponent<Text>();
        _vehicleTex = transform.Find("UIRL/CommodityPanelGroup/Vehicle/Button_Settings/Text_Title").GetComponent<Text>();
        needleTransform = transform.Find("Dashboard/BG/NeedleParent");
        needleAnim = needleTransform.Find("Needle").GetComponent<Animation>();
        dashWindow1 = transform.Find("Dashboard/Window1").gameObject;
        dashWindow2 = transform.Find("Dashboard/Window2").gameObject;
        mutipleDashText = dashWindow2.transform.Find("Text").GetComponent<Text>();
        timeDashText = dashWindow2.transform.Find("status0/Text").GetComponent<Text>();
        GameGift = transform.Find("GameGift").gameObject;
        giftStatus0 = GameGift.transform.Find("Window/status0").gameObject;
        giftStatus1 = GameGift.transform.Find("Window/status1").gameObject;
        giftFillAmountImage = giftStatus1.transform.Find("Image").GetComponent<Image>();
        diamondCollectEffects = transform.Find("UITop/TopPanle/GemCount/Panel_Count/ICON_Gem").GetComponentsInChildren<SingleParticleSysCtrl>();
        coinCollectEffects = transform.Find("UITop/TopPanle/Text_CurrentMoney").GetComponentsInChildren<SingleParticleSysCtrl>();
        _coinAnimation = transform.Find("CoinAnimation").GetComponent<GatherAnimationController>();
        randomEventSPtrans = transform.Find("RandomEventSP").GetComponent<RectTransform>();
        randomEventSPFill = randomEventSPtrans.Find("ImageFor").GetComponent<Image>();
        randomEventSPBuffImage = randomEventSPtrans.Find("itemImage").GetComponent<Image>();
        DropCtrl = transform.transform.Find("DropImage").GetComponent<DropCameraScroll>();
        // Gives the map root this same camera-scroll component so map code and GuidanceOpenVehicle
        // drive one instance.
        GameController._instance._mapRoot.DropCtrl = DropCtrl;
        uiAchievementAnim = transform.Find("Achievements").GetComponent<Animation>();
        uiDashboardAnim = transform.Find("Dashboard").GetComponent<Animation>();
        uiAchievementNormal = transform.Find("Achievements/Window/status0").GetComponent<Image>();
        uiAchievementHas = transform.Find("Achievements/Window/status1").GetComponent<Image>();
        AlarmTips = transform.Find("UITop/TopPanle/ICON_Alarm/Image").GetComponent<Image>();
        _buttonLevelMode = transform.Find("UITop/ButtonLevelMode").GetComponent<Button>();
        _rectSetting = transform.Find("UIRL/CommodityPanelGroup/Settings").GetComponent<HCTweenRectTranPosition>();
        _rectShop = transform.Find("UIRL/CommodityPanelGroup/Shop").GetComponent<HCTweenRectTranPosition>();
        _rectBoost = transform.Find("UIRL/CommodityPanelGroup/Boost").GetComponent<HCTweenRectTranPosition>();
        _rectUpgrades = transform.Find("UIRL/CommodityPanelGroup/Upgrades").GetComponent<HCTweenRectTranPosition>();
        _rectVehicle = transform.Find("UIRL/CommodityPanelGroup/Vehicle").GetComponent<HCTweenRectTranPosition>();
        uI_BuffViews = transform.Find("MultipleList").GetComponentsInChildren<UI_BuffView>();
        _rectSettingMask = _rectSetting.transform.Find("Mask").GetComponent<Image>();
        _rectShopMask = _rectShop.transform.Find("Mask").GetComponent<Image>();
        _rectBoostMask = _rectBoost.transform.Find("Mask").GetComponent<Image>();
        _rectUpgradesMask = _rectUpgrades.transform.Find("Mask").GetComponent<Image>();
        _rectVehicleMask = _rectVehicle.transform.Find("Mask").GetComponent<Image>();
        _currentMoney = transform.Find("UITop/TopPanle/Text_CurrentMoney").GetComponent<Text>();
        _collectMoney = transform.Find("UITop/TopPanle/Button_Collect/Text_Money").GetComponent<Text>();
        _collectBtn = transform.Find("UITop/TopPanle/Button_Collect").GetComponent<Button>();
        _currentDiamond = transform.Find("UITop/TopPanle/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _collectTopTips = transform.Find("UITop/TopPanle/CollectTipsText").GetComponent<Text>();
        _collectBtnAnim = _collectBtn.GetComponent<Animation>();

        _currentMoney2 = transform.Find("UITop/UILevelUp/Text_CurrentMoney").GetComponent<Text>();
        _collectLevel = transform.Find("UITop/UILevelUp/Text_CurrentLevel").GetComponent<Text>();
        _LevelUpBtn = transform.Find("UITop/UILevelUp/LevelUpbtn").GetComponent<Button>();
        _currentDiamond2 = transform.Find("UITop/UILevelUp/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _FillImage = transform.Find("UITop/UILevelUp/Slider/Forward").GetComponent<Image>();
        // The bar starts empty and stays so until a level-mode pass of LoopShowCollectStr sets it.
        _FillImage.fillAmount = 0f;
        _LevelUpBtnAnim = _LevelUpBtn.GetComponent<Animation>();

        vehicleScrollCtrl = _rectVehicle.transform.Find("Panel_Settings").GetComponent<CustonScrollCtrl>();
        patrsCustonScrollCtrl = _rectUpgrades.transform.Find("Panel_Settings").GetComponent<PatrsCustonScrollCtrl>();
        settingsCustonScrollCtrl = _rectSetting.transform.Find("Panel_Settings").GetComponent<SettingsCustonScrollCtrl>();
        shopCustonScrollCtrl = _rectShop.transform.Find("Panel_Settings").GetComponent<ShopCustonScrollCtrl>();
        boostCustonScrollCtrl = _rectBoost.transform.Find("Panel_Settings").GetComponent<BoostCustonScrollCtrl>();
        UpgradesExclamation = _rectUpgrades.transform.Find("ICON_Exclamation").GetComponent<Image>();
        VehicleExclamation = _rectVehicle.transform.Find("ICON_Exclamation").GetComponent<Image>();
        _AddSpeedBtn = transform.Find("QuckClickBtn/ClickBtn").GetComponent<Button>();
        _AddSpeedBtnAnim = _AddSpeedBtn.GetComponent<Animation>();
        btnClickAnim = _AddSpeedBtn.GetComponentsInChildren<Animation>();
        // The speed button uses a Button onClick, while the panels and icons use EventTrigger
        // pointer clicks added through GameController.
        _AddSpeedBtn.onClick.AddListener(AddSpeedBtnClick);
        initAllEventTrigger();
        GameController._instance.AddEventTrigger(transform.Find("Achievements"), EventTriggerType.PointerClick, OnAchievementBtn);
        GameController._instance.AddEventTrigger(transform.Find("Dashboard"), EventTriggerType.PointerClick, OnDashboardBtn);
        GameController._instance.AddEventTrigger(transform.Find("GameGift"), EventTriggerType.PointerClick, OnGameGiftBtn);
        GameController._instance.AddEventTrigger(randomEventSPtrans, EventTriggerType.PointerClick, OnAppearSpBUffBtn);
        GameController._instance.AddEventTrigger(transform.Find("UITop/TopPanle/Button_Setting"), EventTriggerType.PointerClick, OnSettingBtn);
        _collectBtn.onClick.AddListener(OnCollectBtn);
        _LevelUpBtn.onClick.AddListener(OnlevelUpBtn);
        _buttonLevelMode.onClick.AddListener(OnLevelMode);

        _mScheduler = GameController._instance.mLogicScheduler;
        // Shows the static level once; after that only OnlevelUpBtn rewrites it.
        _collectLevel.text = "LEVEL " + _currentLevel; 

        // Runs the language handler once with empty arguments to set the initial titles. Start
        // later registers the same method for the UIMainLanguageSetting event.
        LanguageSetting(string.Empty,null);
    }

    /// <summary>
    /// Rewrites the fixed titles from localized strings, then fires the refresh events of the shop,
    /// boost, parts and vehicle lists so their items pick up the new language too. Both parameters
    /// are ignored, which is what allows the direct call from Awake.
    /// </summary>
    private void LanguageSetting(string str, CEventObj cobj) {
        _quckText.text = GetUnitLanguageStr("Boost");
        _topGathertex.text = GetUnitLanguageStr("Gather");
        _dashboradTex.text = GetUnitLanguageStr("PRICE");
        _shopTex.text = GetUnitLanguageStr("Shop");
        _boostTex.text = GetUnitLanguageStr("Boost");
        _upgradesTex.text = GetUnitLanguageStr("Upgrades");
        _vehicleTex.text = GetUnitLanguageStr("Vehicle");
        CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem", null);
    }


    /// <summary>
    /// Ignored during guidance. It switches permanently to the level-up panel by hiding TopPanle
    /// and showing UILevelUp. The money handlers follow the flag from then on.
    /// </summary>
    private void OnLevelMode() {
        if (IsinGuidance)
        {
            return;
        }
        isLevelMode = true;
        transform.Find("UITop/TopPanle").gameObject.SetActive(false);
        transform.Find("UITop/UILevelUp").gameObject.SetActive(true);
    }




    /// <summary>
    /// Registers every named event handler, then draws the current money, collect money and
    /// diamonds, and starts the collect and ad loops. Both loops reschedule themselves, so a single
    /// call here keeps them running.
    /// </summary>
    void Start()
    {
        //other all monitor
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateTextMoney", UpdateTextMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpGentext", UpGentext);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GatherMoney", GatherMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateOnlyCollectMoney", UpdateOnlyCollectMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowUpgradesExclamation", ShowUpgradesExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowVehicleExclamation", ShowVehicleExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowAchievementTips", ShowAchievementTips);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GuidanceOpenVehicle", GuidanceOpenVehicle);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenShopPlane", OpenShopPlane);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AppearSpBUff", AppearSpBUff);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowCoinAnimation", ShowCoinAnimation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UIMainLanguageSetting",LanguageSetting);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GameGiftState", GameGiftState);
        //调用一次用于，右侧收集箱的提示
        UpBuyState();
        //金币数量的显示
        _currentMoney.text = getUnitOnePointString(GameDataUtils._currentMoney, 1);
        _collectMoney.text =  "$" + getUnitOnePointString(GameDataUtils._collectMoney, 2);
        //钻石的数量
        _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
        //循环显示收集栏的金钱
        LoopShowCollectStr();
        LoopCheckShopAndBoostADS();
        GameGiftState(string.Empty,null);
        if (SDKSupervisorDemo._ins.HasBanner)
        {
            SDKSupervisorDemo._ins.ShowADS(0, 1);
        }

        //randombuff icon change
        if (_AllBuffsList[3].duration > 0) {
            switch (_AllBuffsList[3].StrID) {
                case "Bomb":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(5);
                    break;
                case "Firepower":
                    uI_BuffViews[2]._itemImage.sprite =LoadTexturePackageImage(3);
                    break;
                case "RareMetals":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                    break;
            }
        }

      
    }
    /// <summary>
    /// Polls the shared buff list every frame instead of waiting for events. It shows or hides each
    /// buff view, tints the alarm icon and drives the dashboard needle. The SetActive calls are
    /// guarded by activeSelf checks so objects are toggled only when their state changes.
    /// </summary>
    private void Update()
    {
        //buff0 图片显示
        if (_AllBuffsList[0].duration > 0 && _AllBuffsList[0].StrID != null)
        {
            //如果还没有开启则开启（显示时间+x倍数）
            if (!uI_BuffViews[0]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[0]._buffItem.gameObject.SetActive(true);
            }
            //刷新当前倍率text
            uI_BuffViews[0]._buffItemMainText.text = "X" + _AllBuffsList[0].Multi;
            //刷新计时text
            uI_BuffViews[0]._buffItemTimeText.text = GameController._instance._mapRoot.buffDuration;
        }
        else
        {
            //关闭的话显示icon_speed
            if (uI_BuffViews[0]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[0]._buffItem.gameObject.SetActive(false);
            }
        }

        //buff3 图片显示
        if (_AllBuffsList[3].duration > 0)
        {
            //如果还没有开启则开启（显示时间）
            if (!uI_BuffViews[2]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[2]._buffItem.gameObject.SetActive(true);
            }
            switch (_AllBuffsList[3].StrID) {
                case "Bomb":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(5);
                    buffallAmount = _randomContentSP.SpOutPutTime;
                    break;
                case "Firepower":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(3);
                    buffallAmount = _randomContentSP.FirepowerTime;
                    break;
                case "RareMetals":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                    buffallAmount = _randomContentSP.RareMetalsTime;
                    break;
            }
            uI_BuffViews[2]._itemImage.gameObject.SetActive(true);
            //虽然禁用了也要赋值，为了随机buff的循环计时
            uI_BuffViews[2]._buffItemMainText.gameObject.SetActive(false);
            // The timer text and fill update only once the map root has produced a non-empty time
            // string.
            if (!GameController._instance._mapRoot.timeTextBuffSP.Equals( string.Empty))
            {
                uI_BuffViews[2]._buffItemTimeText.text = GameController._instance._mapRoot.timeTextBuffSP;
                uI_BuffViews[2]._itemImagefill.fillAmount =_AllBuffsList[3].duration / buffallAmount;
            }
        }
        else
        {
            //关闭的话显示icon_speed
            if (uI_BuffViews[2]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[2]._buffItem.gameObject.SetActive(false);
            }
        }

        //buff1 图片显示
        if (_AllBuffsList[1].Multi > 0 && _AllBuffsList[1].StrID != null)
        {
            //如果还没有开启则开启（显示时间+x倍数）
            if (!uI_BuffViews[1]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[1]._buffItem.gameObject.SetActive(true);
            }
            //刷新当前倍率text
            uI_BuffViews[1]._buffItemMainText.text = "X" + _AllBuffsList[1].Multi;
            //刷新计时text
            uI_BuffViews[1]._buffItemTimeText.text = "Infinite";
        }
        else
        {
            //关闭的话显示icon_speed
            if (uI_BuffViews[1]._buffItem.gameObject.activeSelf)
            {
                uI_BuffViews[1]._buffItem.gameObject.SetActive(false);
            }
        }

        //警报提示
        if (GameController._instance._mapRoot.MfactoryFlowState != FactoryFlowState.NormalFlow)
        {
            AlarmTips.color = alarmColor;
        }
        else {
            AlarmTips.color = Color.clear;
        }



        //phaseDash
        if (_AllBuffsList[2].duration > 0) {
            if (!dashWindow2.activeSelf) {
                dashWindow2.SetActive(true);
                dashWindow1.SetActive(false);
            }
            needleTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, needleAngleArrays[_AllBuffsList[2].mlevel]));
            mutipleDashText.text = GetUnitLanguageStr("PRICE") + "x" + _AllBuffsList[2].Multi;
            timeDashText.text = GameController._instance._mapRoot.timeTextBuffADS;
            needleAnim.Play("Needle");
        }
        else {
            if (!dashWindow1.activeSelf) {
                dashWindow1.SetActive(true);
                dashWindow2.SetActive(false);
                needleAnim.Play("ui_Needle");
            }
            needleTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, needleAngleArrays[_AllBuffsList[2].mlevel]));
        }

    }

    /// <summary>
    /// Swaps the achievement icon to its "has" state when cobj.iShow is set and back otherwise. The
    /// argument must not be null.
    /// </summary>
    private void ShowAchievementTips(string str, CEventObj cobj)
    {
        if (cobj.iShow)
        {
            if (!uiAchievementHas.gameObject.activeSelf)
            {
                uiAchievementHas.gameObject.SetActive(true);
                uiAchievementNormal.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!uiAchievementNormal.gameObject.activeSelf)
            {
                uiAchievementHas.gameObject.SetActive(false);
                uiAchievementNormal.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows or hides the Upgrades exclamation to match cobj.iShow, changing it only when the state
    /// differs.
    /// </summary>
    private void ShowUpgradesExclamation(string str, CEventObj cobj)
    {

        if (cobj.iShow)
        {
            if (!UpgradesExclamation.gameObject.activeSelf)
            {
                UpgradesExclamation.gameObject.SetActive(true);
            }
        }
        else
        {
            if (UpgradesExclamation.gameObject.activeSelf)
            {
                UpgradesExclamation.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same pattern as the Upgrades exclamation, for the Vehicle panel.
    /// </summary>
    private void ShowVehicleExclamation(string str, CEventObj cobj)
    {
        if (cobj.iShow)
        {
            if (!VehicleExclamation.gameObject.activeSelf)
            {
                VehicleExclamation.gameObject.SetActive(true);
            }
        }
        else
        {
            if (VehicleExclamation.gameObject.activeSelf)
            {
                VehicleExclamation.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Blocked during guidance. It plays the icon animation, then opens the achievements UI through
    /// GameController.
    /// </summary>
    private void OnAchievementBtn(BaseEventData data)
    {
        if (IsinGuidance)
        {
            return;
        }
        uiAchievementAnim.Play();
        GameController._instance.OpenUIAchievements();
    }
    /// <summary>
    /// Blocked during guidance. It records an analytics event before opening the dashboard UI.
    /// </summary>
    private void OnDashboardBtn(BaseEventData data) {
        if (IsinGuidance) {
            return;
        }
        uiDashboardAnim.Play();
        SDKSupervisorDemo.GADesignEvent("IncomePower_iconClick");
        GameController._instance.OpenUIDashboard();
    }

    /// <summary>
    /// Blocked during guidance. It opens the gift UI with the gift item at giftID in mineGiftData,
    /// so giftID must index that list.
    /// </summary>
    private void OnGameGiftBtn(BaseEventData data) {
        if (IsinGuidance) {
            return;
        }
        SDKSupervisorDemo.GADesignEvent("Gift_IconClick");
         GameController._instance.OpenUIGameGift(mineGiftData.items[giftID]);
    }
    /// <summary>
    /// 初始化所有按钮点击事件
    /// </summary>
    private void initAllEventTrigger()
    {
        initEventByTranName(_rectSetting, data =>
        {
            if (IsinGuidance)
            {
                return;
            }
            MovingRectCheck(0, _rectSetting, _rectSettingMask);
        }, data => { RectPlayReverse(settingsCustonScrollCtrl, _rectSetting, _rectSettingMask); });
        initEventByTranName(_rectShop, data =>
        {
            if (IsinGuidance)
            {
                return;
            }
            MovingRectCheck(1, _rectShop, _rectShopMask);
            // After opening, it fires the panel's list-refresh event so the items redraw.
            CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
        }, data => { RectPlayReverse(shopCustonScrollCtrl, _rectShop, _rectShopMask); });


        initEventByTranName(_rectBoost, data =>
        {
            if (IsinGuidance)
            {
                return;
            }
            MovingRectCheck(2, _rectBoost, _rectBoostMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        }, data => { RectPlayReverse(boostCustonScrollCtrl, _rectBoost, _rectBoostMask); });

        initEventByTranName(_rectUpgrades, data =>
        {
            if (IsinGuidance)
            {
                return;
            }
            MovingRectCheck(3, _rectUpgrades, _rectUpgradesMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem", null);
        }, data => { RectPlayReverse(patrsCustonScrollCtrl, _rectUpgrades, _rectUpgradesMask); });

        initEventByTranName(_rectVehicle, data =>
        {
            MovingRectCheck(4, _rectVehicle, _rectVehicleMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem", null);
        }, data => { RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask); });
    }

    /// <summary>
    /// Event-driven way to open the Shop panel. Unlike the button handler, it has no guidance check
    /// and sends no list refresh.
    /// </summary>
    private void OpenShopPlane(string str, CEventObj cobj) {
        MovingRectCheck(1, _rectShop, _rectShopMask);
    }
    /// <summary>
    /// 滚动条返还原位置并播放动画
    /// </summary>
    private void RectPlayReverse(BaseController<OptionData> scrollCtrl, HCTweenRectTranPosition hCTweenRectTran, Image Mask)
    {
        scrollCtrl.ReductionContentRectTransform();
        hCTweenRectTran.PlayReverse();
        Mask.raycastTarget = true;
    }
    /// <summary>
    /// 检测是否出现在屏幕上，如果出现在屏幕上非本身则关闭；
    /// </summary>
    /// <param name="indexRect"></param>
    /// <param name="hCTweenRectTran"></param>
    /// <param name="Mask"></param>
    private void MovingRectCheck(int indexRect, HCTweenRectTranPosition hCTweenRectTran, Image Mask)
    {
        //Setting检测
        if (!_rectSettingMask.raycastTarget)
        {
            RectPlayReverse(settingsCustonScrollCtrl, _rectSetting, _rectSettingMask); 
        }
        //Shop检测
        else if (!_rectShopMask.raycastTarget)
        {
            RectPlayReverse(shopCustonScrollCtrl, _rectShop, _rectShopMask);  
        }
        //_rectBoost检测
        else if (!_rectBoostMask.raycastTarget)
        {
            RectPlayReverse(boostCustonScrollCtrl, _rectBoost, _rectBoostMask);
        }
        //_rectUpgrades检测
        else if (!_rectUpgradesMask.raycastTarget)
        {
            RectPlayReverse(patrsCustonScrollCtrl, _rectUpgrades, _rectUpgradesMask);
        }
        //_rectVehicle检测
        else if (!_rectVehicleMask.raycastTarget)
        {
            RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask);
        }
        hCTweenRectTran.PlayForward();
        Mask.raycastTarget = false;
    }

    /// <summary>
    /// Overload that wires the two buttons straight to PlayForward and PlayReverse, skipping the
    /// mask flags and list reset that the other overload's callers rely on.
    /// </summary>
    private void initEventByTranName(HCTweenRectTranPosition hCTweenRect)
    {
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_Settings"),
            EventTriggerType.PointerClick, data =>
            {
                hCTweenRect.PlayForward();
            });
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_TurnBack"),
            EventTriggerType.PointerClick, data =>
            {
                hCTweenRect.PlayReverse();
            });
    }
    /// <summary>
    /// Attaches the open callback to the panel's Button_Settings child and the close callback to
    /// its Button_TurnBack child.
    /// </summary>
    private void initEventByTranName(HCTweenRectTranPosition hCTweenRect, Callback<BaseEventData> Eject, Callback<BaseEventData> retract)
    {
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_Settings"),
            EventTriggerType.PointerClick, Eject);
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_TurnBack"),
            EventTriggerType.PointerClick, retract);
    }
    /// <summary>
    /// 更新当前收集栏金钱
    /// </summary>
    /// <param name="str"></param>
    /// <param name="cobj"></param>
    public void UpdateOnlyCollectMoney(string str, CEventObj cobj)
    {

        if (isLevelMode)
        {
            GameDataUtils._currentMoney += GameDataUtils._collectMoney;
            GatherMoney(string.Empty, null);
        }
        else {
            _collectMoney.text =  "$" + getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
        
    }
    /// <summary>
    /// 金钱信息的更新●
    /// </summary>
    /// <param name="str"></param>
    /// <param name="cobj"></param>
    public void UpdateTextMoney(string str, CEventObj cobj)
    {
        if (isLevelMode)
        {
            _currentMoney2.text = "$" + getUnitSpaceString(GameDataUtils._currentMoney, 5);
        }
        else {
            _currentMoney.text = getUnitOnePointString(GameDataUtils._currentMoney, 1);
            _collectMoney.text = "$" + getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
        if (cobj != null)
        {
            ShowGatherTips(cobj._Money);
        }
        UpBuyState();
    }

    /// <summary>
    /// 有视频广告时刷新商店和加速列表
    /// </summary>
    private void LoopCheckShopAndBoostADS()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        }
        GameController._instance.mLogicScheduler.Schedule(LoopCheckShopAndBoostADS, 2f, "LoopCheckShopAndBoostADS");
    }
    /// <summary>
    /// 收集金钱后显示提示
    /// </summary>
    /// <param name="Money"></param>
    public void ShowGatherTips(BigInteger Money)
    {
        _collectTopTips.text = "+$" + getUnitOnePointString(Money, 1);
        _mScheduler.Schedule(() =>
        {
            _collectTopTips.text = string.Empty;
        }, 1f, "_collectTopTips");
    }
    /// <summary>
    /// 升级按钮
    /// </summary>
    private void OnlevelUpBtn()
    {
        _LevelUpBtnAnim.Play();
        GameController._instance._mapRoot.OnlevelUpState();
        _collectLevel.text = "LEVEL " + _currentLevel;
    }
    /// <summary>
    /// 收集按钮
    /// </summary>
    private void OnCollectBtn()
    {
        // 收集金币点击事件
        if (GameDataUtils._collectMoney <= new BigInteger(0))
        {
            return;
        }
        if (isOpenUIGather)
        {
            return;
        }
        isOpenUIGather = true;
        _collectBtnAnim.Play();
        GameController._instance.OpenUIGather(GameDataUtils._collectMoney,true);
        _achievementBuriedPoint._GatherIncome++;
    }

    /// <summary>
    /// 收集完钱
    /// </summary>
    /// <param name="str"></param>
    /// <param name="cobj"></param>
    private void GatherMoney(string str, CEventObj cobj)
    {
        isOpenUIGather = false;
        if (cobj != null)
        {
            ShowGatherTips(cobj._Money);
        }
        _achievementBuriedPoint._LifeTimeCash += GameDataUtils._collectMoney;
        GameDataUtils._collectMoney = new BigInteger(0);
        if (isLevelMode)
        {
            _currentMoney2.text = "$" + getUnitSpaceString(GameDataUtils._currentMoney, 5);
        }
        else
        {
            _currentMoney.text = getUnitOnePointString(GameDataUtils._currentMoney,1);
            _collectMoney.text = "$" + getUnitOnePointString(GameDataUtils._collectMoney,2);
        }

        UpBuyState();
    }
    /// <summary>
    /// After any change in money, asks the map root to re-evaluate production and parts unlocks.
    /// </summary>
    private void UpBuyState()
    {
        GameController._instance._mapRoot.UnLockProduction();
        GameController._instance._mapRoot.UnLockParts();
    }
    private Text _quckText;
    private Text _topGathertex;
    private Text _dashboradTex;
    private Text _dashboradTex2;
    private Text _shopTex;
    private Text _boostTex;
    private Text _upgradesTex;
    private Text _vehicleTex;
    /// <summary>
    /// 钻石信息更新
    /// </summary>
    /// <param name="str"></param>
    /// <param name="cobj"></param>
    private void UpGentext(string str, CEventObj cobj)
    {
        if (isLevelMode)
        {
            _currentDiamond2.text = GameDataUtils._currentDiamond.ToString();
        }
        else {
            _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
        }

    }
    /// <summary>
    /// 循环显示收集栏的金钱
    /// </summary>
    private void LoopShowCollectStr()
    {
        UpdateOnlyCollectMoney(string.Empty,null);
        if (isLevelMode)
        {
        }
        else {
            if (GameDataUtils._collectMoney <= new BigInteger(0))
            {
                ImageGrey.OnImageGrey(_collectBtn.image);
                _collectBtn.interactable = false;
            }
            else
            {
                //正常颜色
                _collectBtn.image.material = null;
                _collectBtn.interactable = true;
                // Opens the collect-button guide only once, because inshowguidance blocks later
                // passes. The guide's click callback records an analytics event.
                if (GameController._instance._mapRoot.guidancethreePoint && IsinGuidance && !inshowguidance)          //引导
                {
                    GameController._instance.OpenGuidanceUICtrl(_collectBtn.image).hasClick = () => {
                        SDKSupervisorDemo.GADesignEvent("Guide_Gather1");
                    };
                    inshowguidance = true;
                }
            }
        }

        if (isLevelMode)
        {
            // The experience values are scaled by getIntByUnit with unitlength into longs, then
            // divided as floats. For example, 450 of 500 gives 0.9 and keeps the button disabled,
            // while 500 of 500 gives 1 and enables it.
            tempCurrentExp = getIntByUnit(_currentExp, unitlength);
            tempCurrentMaxExp =getIntByUnit(_currentLevelMaxExp, unitlength);
            tempfill = (float)tempCurrentExp / (float)tempCurrentMaxExp;
            Debug.LogError("GameDataUtils._currentExp " + _currentExp + "  tempCurrentExp  " + tempCurrentExp + " tempCurrentMaxExp " + tempCurrentMaxExp + "    GameDataUtils.unitlength " + unitlength);
            _FillImage.fillAmount = tempfill;
            if (_FillImage.fillAmount >= 1)
            {
                //正常颜色
                _LevelUpBtn.image.material = null;
                _LevelUpBtn.interactable = true;
            }
            else
            {
                _LevelUpBtn.interactable = false;
                ImageGrey.OnImageGrey(_LevelUpBtn.image);
            }
        }


        // Reschedules itself with an empty key, so the loop runs for the life of the scheduler.
        _mScheduler.Schedule(LoopShowCollectStr, 0.5f, string.Empty);
    }
    private bool isOpenUIGather;
    private bool inshowguidance;
    private float tempfill;

    private long tempCurrentExp;
    private long tempCurrentMaxExp;
    /// <summary>
    /// Blocked during guidance. It plays the button animation plus one idle child animation, then
    /// applies the speed-up in the map root.
    /// </summary>
    private void AddSpeedBtnClick()
    {
        if (IsinGuidance)
        {
            return;
        }
        _AddSpeedBtnAnim.Play();
        CheckAnimaPlayingAble();
        GameController._instance._mapRoot.AddSpeedBtnClick();

    }
    /// <summary>
    /// Two-step guidance. It first highlights the Vehicle panel's button; once that is clicked, it
    /// waits 0.5 s and highlights the item supplied by vehicleScrollCtrl. Clicking that item moves
    /// the camera with LerpPos, closes the current panel, retracts the Vehicle panel and ends the
    /// main-screen guidance in the map root.
    /// </summary>
    public void GuidanceOpenVehicle(string str, CEventObj cobj)
    {

        GameController._instance.OpenGuidanceUICtrl(_rectVehicle.transform.Find("Button_Settings").GetComponent<Image>()).hasClick = () =>
        {
            SDKSupervisorDemo.GADesignEvent("Guide_Vehicle");
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                GameController._instance.OpenGuidanceUICtrl(vehicleScrollCtrl.GetGuidanceImage()).hasClick = () =>
                {
                    SDKSupervisorDemo.GADesignEvent("Guide_Unlock");
                    DropCtrl.LerpPos(12290);
                    PanelManager.instance.CloseCurrentPanel();
                    RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask);
                    GameController._instance._mapRoot.UIMainGuidanceEnd();
                };
            }, 0.5f, string.Empty);
        };

    }
    /// <summary>
    /// 检测是否有动画可以播放，有则播放第一个空闲的动画；
    /// </summary>
    private void CheckAnimaPlayingAble()
    {
            for (int i = 0; i < btnClickAnim.Length; i++)
            {
                if (!btnClickAnim[i].isPlaying)
                {
                    btnClickAnim[i].Play();
                    break;
                }
            }

    }
    /// <summary>
    /// Shows the random-buff button and picks its buff, then cancels any running countdown before
    /// starting a new one so that two loops never run at once.
    /// </summary>
    private void AppearSpBUff(string str, CEventObj cobj) {
        randomEventSPtrans.gameObject.SetActive(true);
        randomEventSPText = RandomSpBUff();
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
        LoopAppearSpBUffCoolDown();
    }
    /// <summary>
    /// Each pass adds 0.01 to the counter and reschedules itself 0.01 s later, so the fill is 1
    /// minus count divided by InterValTime. For example, with InterValTime 10 it is half empty
    /// after 500 passes. It hides the button and resets the counter when the interval is used up,
    /// or at once when no video ad is available.
    /// </summary>
    private void LoopAppearSpBUffCoolDown() {
        if (countRandomEventSPFill >= _randomContentSP.InterValTime) {
            randomEventSPtrans.gameObject.SetActive(false);
            countRandomEventSPFill = 0;
            return;
        }
        if (!SDKSupervisorDemo._ins.HasVideoADS) {
            randomEventSPtrans.gameObject.SetActive(false);
            _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
            countRandomEventSPFill = 0;
            return;
        }
        randomEventSPFill.fillAmount = 1 - countRandomEventSPFill / _randomContentSP.InterValTime;
        countRandomEventSPFill += 0.01f;
        _mScheduler.Schedule(LoopAppearSpBUffCoolDown, 0.01f, "LoopAppearSpBUffCoolDown");
    }

    /// <summary>
    /// Blocked during guidance; otherwise it opens the settings UI.
    /// </summary>
    private void OnSettingBtn(BaseEventData data)
    {
        if (IsinGuidance)
        {
            return;
        }
        GameController._instance.OpenUISetting();
    }
    /// <summary>
    /// Serialized so the countdown value shows in the Inspector; it is set only by the countdown
    /// code and by the buff button click.
    /// </summary>
    [SerializeField]
    private float countRandomEventSPFill;
    private RandomContentText randomEventSPText;
    /// <summary>
    /// 点击Buff出现btn
    /// </summary>
    /// <param name="data"></param>
    private void OnAppearSpBUffBtn(BaseEventData data) {
        countRandomEventSPFill = 0;
        randomEventSPtrans.gameObject.SetActive(false);
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
        SDKSupervisorDemo.GADesignEvent("RandomBuff" + (randomIndex + 3) + "_Click");
        if (randomFreetime >= 2)
        {
            SDKSupervisorDemo.GADesignEvent("RandomBuff" + (randomIndex + 3) + "_notNewPlayer_Click");
            SDKSupervisorDemo._ins.ShowADS(2, 12, () =>
            {
                GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);
                SDKSupervisorDemo.GADesignEvent("RandomBuff" + (randomIndex + 3) + "_Ads", "2");
            });
        }
        else
        {
            GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);
            randomFreetime++;
        }
    }
    /// <summary>
    /// 随机SpBuff
    /// </summary>
    private RandomContentText RandomSpBUff() {
        //更新权重Map
        allWeightStr.Clear();
        RandomContentText randomContentText;
        float AllWeight = 0;
        float pickedWeight = 0;
        float countItemAllWeight = 0;
        float AppearBuffIndex = 0;

        if (_randomContentSP.AllWeight.Count > 0) {
            foreach (var t in _randomContentSP.AllWeight) {
                allWeightStr.Add(t.Key);
                AllWeight += t.Value;
            }
        }

        pickedWeight = UnityEngine.Random.Range(0, AllWeight);
        for (int i = 0; i < allWeightStr.Count; i++) {
            countItemAllWeight += _randomContentSP.AllWeight[allWeightStr[i]];
            if (pickedWeight <= countItemAllWeight) {
                AppearBuffIndex = i + 12;//12是CurrencyIndex_13的值
                randomIndex = i;
                randomContentText = GetRandomtex(allWeightStr[i]);
                SDKSupervisorDemo.GADesignEvent("RandomBuff" + (i + 3) + "_Appear");
                if (randomFreetime >= 2)
                {
                    SDKSupervisorDemo.GADesignEvent("RandomBuff" + (i + 3) + "_NotNewPlayer_Appear");
                }
               randomEventSPBuffImage.sprite = LoadTexturePackageImage(i + 3);

               return randomContentText;
            }
        }
        return new RandomContentText();

    }
    private int randomIndex;
    /// <summary>
    /// 通过字符串名字获取随机buff表
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private RandomContentText GetRandomtex(string str) {
        for (int i = 0; i < _randomContentTextSP.Count; i++) {
            if (str.Equals(_randomContentTextSP[i].StrID)) {
                return _randomContentTextSP[i];
            }
        }
        return new RandomContentText();
    }
    PPTextureManage pPTexture;
    private Sprite _buffSprite;
    /// <summary>
    /// 读取某个排序的精灵
    /// </summary>
    /// <param name="BuffIndex"></param>
    /// <returns></returns>
    private Sprite LoadTexturePackageImage(int BuffIndex) {
        if (pPTexture == null) {
            pPTexture = PPTextureManage.getInstance();
        }
        string texturePackPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        _buffSprite = pPTexture.LoadAtlasSprite(texturePackPath, "Buff0" + BuffIndex);
        return _buffSprite;
    }

    static Callback ex;
    /// <summary>
    /// 显示粒子动画
    /// </summary>
    private void ShowCoinAnimation(string str, CEventObj cobj) {
        if(cobj == null) { return; }
        if (cobj.GatherTypeAnim == 0)
        {
            _coinAnimation.PlayCoinAnimation(endCoinPos, coinCollectEffects, cobj.GatherTypeAnim);
        }
        else {
            _coinAnimation.PlayCoinAnimation(endDiamondPos, diamondCollectEffects, cobj.GatherTypeAnim); 
        }
    }
    /// <summary>
    /// Shows the gift icon only when CaculateUnluck returns 2 or more. hasGoneGift chooses status0,
    /// or status1 with the map root's gift timer as its fill. It runs once from Start and again on
    /// each GameGiftState event.
    /// </summary>
    private void GameGiftState(string str, CEventObj cobj) {
        if (SDKSupervisorDemo._ins.CaculateUnluck() < 2)
        {     
            if (GameGift.activeSelf) {
            GameGift.SetActive(false);
            }
        }
        else {
           
            if (!GameGift.activeSelf) {
                GameGift.SetActive(true);
            }
        }
        if (hasGoneGift)
        {
            giftStatus0.SetActive(true);
            giftStatus1.SetActive(false);

        }
        else
        {
            giftStatus0.SetActive(false);
            giftStatus1.SetActive(true);
            giftFillAmountImage.fillAmount = GameController._instance._mapRoot.gameGiftTimeValue;
        }
       

    }
}
