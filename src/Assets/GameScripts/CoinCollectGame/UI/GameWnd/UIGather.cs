/*
 * Shows a reward panel that credits a pending BigInteger amount to the player's money in one of
 * three modes: a collect reward, an offline-earnings reward, or a single-button fast cash payout.
 * OnShow or OnShowFastCash must be called first to store the amount in _money and set up the
 * buttons. Each button handler then credits _money, zeroes it and dispatches events that carry the
 * amount in cEvent. The boosted button plays a rewarded video and, inside the ad callback,
 * multiplies the amount by 2 in collect mode or by 5 in offline mode, while a scheduler loop
 * re-enables that button once a video is ready. ResetUI ends every payout by stopping those loops
 * and closing the panel a tenth of a second later.
 */
using CommonWorkFlow;
using CommonWorkFlow.Core;
using DG.Tweening;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using CommonWorkFlow.UIBase;

public class UIGather : BaseView
{

    private Button _mGather;
    private Button _mGatherDouble;
    private Button _mGatherFastOnly;
    private Animation _mGatherAnim;
    private Animation _mGatherDoubleAnim;
    private Animation _mGatherFastOnlyAnim;
    private Animation _mGatherMoneyAnimation;

    private Text _mtopLabel;
    private Text _mGlodLabel;
    private Text _mGatherText;
    private Text _mGatherDoubleText;
    private Text _mGatherFastOnlyText;

    /// <summary>
    /// Pending amount to pay out. OnShow or OnShowFastCash sets it and each payout resets it to
    /// zero, which is what keeps a second click from paying again.
    /// </summary>
    private BigInteger _money;
    private Image adsImage;

    /// <summary>
    /// True for the collect reward and false for the offline reward. It picks the X2 or X5 label,
    /// the analytics names and which money event is dispatched.
    /// </summary>
    private bool _isCollect;
    /// <summary>
    /// One event object reused for every dispatch; its _Money holds the amount of the last payout.
    /// </summary>
    private CEventObj cEvent;
    private bool isthishasAds;

    /// <summary>
    /// Extra multiplier state for the offline reward. OnShow resets it to 1, and the handlers
    /// branch on the values 1 and 2.
    /// </summary>
    private int adsGatherMultiple;

    private Sprite normalSprite;
    private Sprite redSprite;
    private Color normalColor;
    private Color _mGlodLabelNormalColor;
    protected PPTextureManage pPTextureManage;
    protected string texStrPath;
    private string moneyNum;
    private string endNum;
    private string endUnit;
    /// <summary>
    /// Current value of the money-label tween; DOTween writes it each frame through the setter
    /// lambda.
    /// </summary>
    private float startNum = 0;
    public UIGather() { }

    public override void OnEnter()
    {
        base.OnEnter();
        // Stays true only while the panel is open; OnExit clears it.
        GameDataUtils.isInOfflinePanel = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        GameDataUtils.isInOfflinePanel = false;
    }
    /// <summary>
    /// Every child is found by a fixed hierarchy path, so renaming a child in the prefab makes Find
    /// return null and the chained GetComponent throw. The double button's sprite and the ad icon
    /// and label colors are cached so that OnShow can restore them after greying. The double button
    /// starts greyed until an ad is known to be ready.
    /// </summary>
    private void Awake()
    {
        _mGather = transform.Find("Panel_Gather/Button_Gather").GetComponent<Button>();
        _mGatherDouble = transform.Find("Panel_Gather/Button_Double").GetComponent<Button>();
        _mGatherFastOnly = transform.Find("Panel_Gather/Button_GatherFastOnly").GetComponent<Button>();
        adsImage = _mGatherDouble.transform.Find("com/Image").GetComponent<Image>();

        _mGatherAnim = _mGather.GetComponent<Animation>();
        _mGatherDoubleAnim = _mGatherDouble.GetComponent<Animation>();
        _mGatherFastOnlyAnim = _mGatherFastOnly.GetComponent<Animation>();

        _mGatherText = _mGather.transform.Find("com/Text").GetComponent<Text>();
        _mGatherDoubleText = _mGatherDouble.transform.Find("com/Text").GetComponent<Text>();
        _mGatherFastOnlyText = _mGatherFastOnly.transform.Find("com/Text").GetComponent<Text>();

        _mtopLabel = transform.Find("Panel_Gather/Text").GetComponent<Text>();
        _mGlodLabel = transform.Find("Panel_Gather/Money").GetComponent<Text>();
        _mGatherMoneyAnimation = _mGlodLabel.GetComponent<Animation>();

        pPTextureManage = PPTextureManage.getInstance();
        texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        normalSprite = _mGatherDouble.image.sprite;
        normalColor = adsImage.color;
        _mGlodLabelNormalColor = _mGlodLabel.color;
        redSprite = pPTextureManage.LoadAtlasSprite(texStrPath, "Button_ADSRed");
        _mGather.onClick.AddListener(OnGather);
        _mGatherDouble.onClick.AddListener(OnDoubleGather);
        _mGatherFastOnly.onClick.AddListener(OnGatherFastOnly);
        ImageGrey.OnImageGrey(_mGatherDouble.image);

        cEvent = new CEventObj();
    }

    /// <summary>
    /// 统计没有解锁的球数
    /// </summary>
    /// <returns></returns>
    private int CaculateUnluck()
    {
        // Counts the entries of _ballOptionData whose IsUpgrades is true. The handlers send an
        // extra analytics event when the count is three or more.
        int count = 0;
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            if (GameDataUtils._ballOptionData[i].IsUpgrades)
            {
                count++;
            }

        }
        return count;
    }
    /// <summary>
    /// 加载后面广告
    /// </summary>
    private void loopCheckAdsShowState()
    {
        // Polls every 0.1 seconds under the key "loopCheckAdsShowState" until a video ad is ready,
        // then clears the grey materials and enables the double button. ResetUI unschedules the
        // key, so polling stops when the panel closes.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + (_isCollect ? " X2" : " X5");
            return;
        }
        GameController._instance.mLogicScheduler.Schedule(loopCheckAdsShowState, 0.1f, "loopCheckAdsShowState");
    }

    /// <summary>
    /// Fast cash mode shows only the single button, with no ad and no multiplier. The label shows
    /// the formatted amount at once instead of counting up.
    /// </summary>
    public void OnShowFastCash(BigInteger money)
    {
        _mGather.gameObject.SetActive(false);
        _mGatherDouble.gameObject.SetActive(false);
        _mGatherFastOnly.gameObject.SetActive(true);
        _mGlodLabel.color = _mGlodLabelNormalColor;
        _money = money;
        _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_0");
        _mGlodLabel.text = GameDataUtils.getUnitOnePointString(money, 1);
        _mGatherFastOnlyText.text = GameDataUtils.GetUnitLanguageStr("Done!");
    }
    public void OnShow(BigInteger money, bool isCollect)
    {
        // Restore the double button's normal sprite, colors and scale so that greying from a
        // previous showing does not carry over.
        adsGatherMultiple = 1;
        _mGatherDouble.image.sprite = normalSprite;
        adsImage.color = normalColor;
        _mGatherDoubleText.color = normalColor;
        _mGatherDoubleText.transform.localScale = Vector2.one;
        _mGlodLabel.color = _mGlodLabelNormalColor;

        _mGather.gameObject.SetActive(true);
        _mGatherDouble.gameObject.SetActive(true);
        _mGatherFastOnly.gameObject.SetActive(false);
        _mGatherText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _isCollect = isCollect;
        if (isCollect)
        {
            if (!GameDataUtils.IsinGuidance)
            {
                SDKSupervisorDemo.GADesignEvent("Gather_Appear");
            }
            _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_0");
        }
        else
        {
            SDKSupervisorDemo.GADesignEvent("OffLine_Appear");
            _mtopLabel.text = GameDataUtils.GetUnitLanguageStr("UIGather_1");
        }
        // Count the label up from zero to the amount over one second.
        GatherNumAnimation(money, 1);
        _money = money;
        // With a video ready, the boosted button is live at once. Otherwise it is greyed and
        // labelled Loading..., and polling starts.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            if (isCollect)
            {
                _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X2";
            }
            else
            {
                _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X5";
            }
        }
        else
        {
            _mGatherDouble.interactable = false;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Loading...");
            ImageGrey.OnTextGrey(_mGatherDoubleText);
            ImageGrey.OnImageGrey(adsImage);
            ImageGrey.OnImageGrey(_mGatherDouble.image);
            // Remove any loop left from an earlier showing before starting a new one, so that only
            // one poll runs.
            GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowState");
            loopCheckAdsShowState();
        }

        // During this guidance step, a pointer overlay opens over the plain gather button, and its
        // click handler closes the current panel.
        if (GameController._instance._mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance)
        {
            GameController._instance.OpenGuidanceUICtrl(_mGather.image).hasClick = () =>
            {
                SDKSupervisorDemo.GADesignEvent("Guide_Gather2");
                SDKSupervisorDemo._ins.FBDataTrutorial(1);
                PanelManager.instance.CloseCurrentPanel();
            };
        }
    }
    //总钱数动画
    void GatherNumAnimation(BigInteger money, int multiple)
    {
        // Splits the formatted amount into a number and a one-character unit, then tweens the
        // number. For a formatted string "12.5K", endNum is "12.5" and endUnit is "K", so the
        // label counts from 0.0K up to 12.5K; with multiple 2 it starts at 12.5 and ends at 25.0.
        // The text before the last character must parse as an invariant-culture float, or
        // float.Parse throws.
        startNum = 0;
        moneyNum = GameDataUtils.getUnitOnePointString(money, 1);
        endNum = moneyNum.Substring(0, moneyNum.Length - 1);
        if (multiple == 2)
        {
            startNum = float.Parse(endNum, CultureInfo.InvariantCulture);
        }

        endUnit = moneyNum.Substring(moneyNum.Length - 1, 1);
        DG.Tweening.DOTween.To(() => { return this.startNum; }, x => this.startNum = x, float.Parse(endNum, CultureInfo.InvariantCulture) * multiple, 1).OnUpdate(delegate ()
        {
            _mGlodLabel.text = startNum.ToString("0.0") + endUnit;
        });
    }


    /// <summary>
    /// In collect mode this handler only sends analytics before Gather credits the money.
    /// </summary>
    private void OnGather()
    {
        if (_isCollect)
        {
            if (!GameDataUtils.IsinGuidance)
            {
                SDKSupervisorDemo.GADesignEvent("Gather_x1Click");
            }
            if (CaculateUnluck() >= 3)
            {
                SDKSupervisorDemo.GADesignEvent("Gather_notNewPlayer_x1Click");
            }
        }
        else
        {
            // The offline reward also passes the amount to AddCurrentExpUnit before Gather zeroes
            // it. With multiple 2 the amount is doubled first, so 300 becomes 600 for both the
            // experience and the money.
            if (adsGatherMultiple == 1)
            {
                SDKSupervisorDemo.GADesignEvent("OffLine_x1Click");
                GameController._instance.AddCurrentExpUnit(_money);
                if (CaculateUnluck() >= 3)
                {
                    SDKSupervisorDemo.GADesignEvent("OffLine_notNewPlayer_x1Click");
                }

            }
            else if (adsGatherMultiple == 2)
            {
                _money *= 2;
                GameController._instance.AddCurrentExpUnit(_money);
                SDKSupervisorDemo.GADesignEvent("OffLinex5_x1Click");
                if (CaculateUnluck() >= 3)
                {
                    SDKSupervisorDemo.GADesignEvent("OffLine_notNewPlayer_x1Click");
                }

            }
        }


        _mGatherAnim.Play();
        Gather();
    }
    /// <summary>
    /// Credits _money to GameDataUtils._currentMoney once: a zero amount returns at once, and the
    /// amount is copied into cEvent before _money is reset. isHasShowADS is true when called from
    /// the rewarded-ad callback, which skips the ShowADS call with first argument 1 that follows a
    /// plain gather.
    /// </summary>
    private void Gather(bool isHasShowADS = false)
    {

        if (_money == 0)
        {
            return;
        }
        GameDataUtils._currentMoney += _money;
        cEvent._Money = _money;
        _money = 0;
        if (_isCollect)
        {
            // Collect mode dispatches GatherMoney and offline mode dispatches UpdateTextMoney;
            // both receive cEvent holding the credited amount.
            CommonFlowEventMonitor._ins.DispatchDBEvent("GatherMoney", cEvent);
            if (!isHasShowADS)
            {
                SDKSupervisorDemo._ins.ShowADS(1, 2, () =>
                {
                    SDKSupervisorDemo.GADesignEvent("Gather_x1Click_Ads", "1");
                });
            }

        }
        else
        {
            if (!isHasShowADS)
            {
                if (adsGatherMultiple == 1)
                {
                    SDKSupervisorDemo._ins.ShowADS(1, 3, () =>
                    {
                        SDKSupervisorDemo.GADesignEvent("OffLine_x1Click_Ads", "1");
                    });
                }

            }
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
        }



        // ResetUI reads cEvent, so it has to run after the amount is stored there.
        ResetUI();

    }


    /// <summary>
    /// Plays a rewarded video (ShowADS with first argument 2, at place 6 for collect or 7 for
    /// offline) and pays only inside its callback, so nothing is credited unless the callback runs.
    /// The zero check ignores clicks after the amount has already been paid.
    /// </summary>
    private void OnDoubleGather()
    {
        if (_money == 0)
        {
            return;
        }
        _mGatherDoubleAnim.Play();
        int adPlace = 0;
        if (_isCollect)
        {
            adPlace = 6;
            SDKSupervisorDemo.GADesignEvent("Gather_x2Click");
        }
        else
        {
            adPlace = 7;
            if (adsGatherMultiple == 1)
            {
                SDKSupervisorDemo.GADesignEvent("OffLine_x5Click");
            }

        }

        if (adsGatherMultiple == 2)
        {
            SDKSupervisorDemo.GADesignEvent("OffLinex5_x5Click");
        }


        SDKSupervisorDemo._ins.ShowADS(2, adPlace, () =>
        {

            if (_isCollect)
            {
                // Collect mode: an amount of 100 becomes 200 and Gather credits it.
                _money *= 2;
                Gather(true);
                SDKSupervisorDemo.GADesignEvent("Gather_x2Click_Ads", "2");
            }
            else
            {
                // Offline mode: an amount of 100 becomes 500. AddCurrentExpUnit is called before
                // Gather because Gather resets _money to zero.
                _money *= 5;
                GameController._instance.AddCurrentExpUnit(_money);
                Gather(true);
                SDKSupervisorDemo.GADesignEvent("OffLine_x5Click_Ads", "2");
                if (adsGatherMultiple == 2)
                {
                    _money *= 5;
                    Gather(true);
                    SDKSupervisorDemo.GADesignEvent("OffLinex5_x5Click_Ads", "2");
                    GameController._instance.AddCurrentExpUnit(_money);
                }

            }



        }
        );

    }

    /// <summary>
    /// Pays the fast cash amount with no ad and no multiplier, and always dispatches
    /// UpdateTextMoney.
    /// </summary>
    private void OnGatherFastOnly()
    {

        if (_money == 0)
        {
            return;
        }
        _mGatherFastOnlyAnim.Play();
        GameDataUtils._currentMoney += _money;
        cEvent._Money = _money;
        _money = 0;
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
        ResetUI();

    }

    /// <summary>
    /// Starts the coin animation for the amount in cEvent and stops both ad-polling loops so they
    /// no longer touch this panel. The panel closes after 0.1 seconds. During the guidance step the
    /// guidance is ended first and CloseCurrentPanel runs twice.
    /// </summary>
    private void ResetUI()
    {
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowState");
        GameController._instance.mLogicScheduler.UnSchedule("FiveMultipleGather");
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (GameController._instance._mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance) { GameController._instance._mapRoot.EndOftheGuidance(); PanelManager.instance.CloseCurrentPanel(); }
            PanelManager.instance.CloseCurrentPanel();
        }, 0.1f, string.Empty);

    }
    /// <summary>
    /// Same polling as loopCheckAdsShowState, but once per second under the key
    /// "FiveMultipleGather" and always labelling the button X5. It greys the button again on each
    /// miss.
    /// </summary>
    private void FiveMultipleGather()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            _mGatherDouble.interactable = true;
            _mGatherDouble.image.material = null;
            adsImage.material = null;
            _mGatherDoubleText.material = null;
            _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X5";
            return;
        }
        _mGatherDouble.interactable = false;
        _mGatherDoubleText.text = GameDataUtils.GetUnitLanguageStr("Loading...");
        ImageGrey.OnTextGrey(_mGatherDoubleText);
        ImageGrey.OnImageGrey(adsImage);
        ImageGrey.OnImageGrey(_mGatherDouble.image);
        GameController._instance.mLogicScheduler.Schedule(FiveMultipleGather, 1, "FiveMultipleGather");
    }

}
