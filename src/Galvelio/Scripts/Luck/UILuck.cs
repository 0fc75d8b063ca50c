/*
 * A popup for a random event. ShowInit configures it from a RandomContentText whose StrID is
 * "FreeGem", "4Multi", "8Multi" or "FreeMoney", and maps these to randomEventID 1, 2, 4 and 3;
 * that number goes into every analytics event name. The ad button grants the event's reward inside
 * the ad callback. The diamond button is shown only for "FreeMoney" and pays a multiplied money
 * amount. The close button pays the unmultiplied amount for "FreeMoney". Each button ends in
 * ReSetRandom, which disables all three buttons and closes the panel half a second later.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILuck : BaseView
{
    private Text Title;
    private Text sendTitle;
    private Text buttonNoText;
    private Text buttonDiamondX5Text;
    private Text buttonADSText;
    private Text MoneyText;
    private Image itemImage;
    private Image diamondImage;
    private Button buttonNo;
    private Button buttonADS;
    private Button closeBtn;
    private Animation buttonNoAnim;
    private Animation buttonADSAnim;
    private Animation closeBtnAnim;


    /// <summary>
    /// Set by ShowInit and read by every click handler, so ShowInit must run before any click.
    /// </summary>
    private RandomContentText _currentTex;
    /// <summary>
    /// One event object, reused for every money and animation dispatch from this view.
    /// </summary>
    private CEventObj cEvent;
    /// <summary>
    /// Base money reward for "FreeMoney", computed in ShowInit; the handlers multiply it before
    /// paying it out.
    /// </summary>
    private BigInteger _money;
    /// <summary>
    /// Stays at its previous value, initially 0, if ShowInit gets a StrID that none of its cases
    /// match.
    /// </summary>
    private int randomEventID;
    private void Awake()
    {
        Title = transform.Find("Panel_Luck/Title").GetComponent<Text>();

        sendTitle = transform.Find("Panel_Luck/Text").GetComponent<Text>();

        buttonNoText = transform.Find("Panel_Luck/ButtonNo/Text (1)").GetComponent<Text>();

        buttonDiamondX5Text = transform.Find("Panel_Luck/ButtonNo/Text").GetComponent<Text>();

        buttonADSText = transform.Find("Panel_Luck/Button/com/Text").GetComponent<Text>();

        MoneyText = transform.Find("Panel_Luck/MoneyText").GetComponent<Text>();

        itemImage = transform.Find("Panel_Luck/Image").GetComponent<Image>();

        buttonNo = transform.Find("Panel_Luck/ButtonNo").GetComponent<Button>();

        diamondImage = buttonNo.transform.Find("Image").GetComponent<Image>();

        buttonADS = transform.Find("Panel_Luck/Button").GetComponent<Button>();

        closeBtn = transform.Find("Panel_Luck/Button_Close").GetComponent<Button>();

        buttonNoAnim = buttonNo.GetComponent<Animation>();
        buttonADSAnim = buttonADS.GetComponent<Animation>();
        closeBtnAnim = closeBtn.GetComponent<Animation>();

        closeBtn.onClick.AddListener(OncloseBtn);
        buttonNo.onClick.AddListener(OnbuttonNo);
        buttonADS.onClick.AddListener(OnbuttonADS);

        cEvent = new CEventObj();
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    /// <summary>
    /// 循环查看是否有视频
    /// </summary>
    private void loopCheckAdsShowStateLuck()
    {
        // Polls every 0.1 seconds until a video is available, then enables the ad button and stops
        // rescheduling.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            buttonADS.interactable = true;
            buttonADS.image.material = null;
            return;
        }

        GameController._instance.mLogicScheduler.Schedule(loopCheckAdsShowStateLuck, 0.1f, "loopCheckAdsShowStateLuck");
    }

    private void OnbuttonNo()
    {
        // The event name uses "_x8Click" whatever multiplier is configured.
        SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_x8Click");
        buttonNoAnim.Play();
        if (_currentTex.StrID.Equals("FreeMoney"))
        {
            // Diamonds are deducted without a check here; ShowInit enables this button only when
            // the diamond count is at least GemCount.
            GameDataUtils._currentDiamond -= GameDataUtils._randomContent.GemCount;

            // The multiplier is cast to int, so a fraction is dropped: 2.5 becomes 2. For example,
            // _money 1000 with a multiplier of 8 adds 8000.
            _money *= (int)GameDataUtils._randomContent.FreeMoneyMulti1;
            GameDataUtils._currentMoney += _money;
            cEvent._Money = _money;
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
            cEvent.GatherTypeAnim = 0;
            CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
        }        
        ReSetRandom();

    }

    /// <summary>
    /// 看视频
    /// </summary>
    private void OnbuttonADS()
    {
        // Event 3 ("FreeMoney") uses a separate click event name.
        if(randomEventID == 3)
        {
            SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_x5Click");
        }
        else
        {
            SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_Click");
        }
        buttonADSAnim.Play();
        switch (_currentTex.StrID)
        {
            case "FreeGem":
                // Each reward is granted only inside the ShowADS callback.
                SDKSupervisorDemo._ins.ShowADS(2,8, () =>
                {
                    GameDataUtils._currentDiamond += GameDataUtils._randomContent.GemCount;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                    SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_Ads", "2");
                });
                break;
            case "4Multi":
                SDKSupervisorDemo._ins.ShowADS(2,8, () =>
                {
                    GameController._instance._mapRoot.AddDefineBuff("4Multi");
                    SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_Ads", "2");
                });
                break;
            case "8Multi":
                SDKSupervisorDemo._ins.ShowADS(2,8, () =>
                {
                    GameController._instance._mapRoot.AddDefineBuff("8Multi");
                    SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_Ads", "2");
                });
                break;
            case "FreeMoney":
                SDKSupervisorDemo._ins.ShowADS(2,8, () =>
                {
                    _money *= (int)GameDataUtils._randomContent.FreeMoneyMulti;
                    GameDataUtils._currentMoney += _money;
                    cEvent._Money = _money;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
                    SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_x5Click_Ads", "2");
                    cEvent.GatherTypeAnim = 0;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);

                });
                break;
        }
        // ReSetRandom runs as soon as ShowADS is called, not when the ad finishes, so the panel
        // close is always scheduled for 0.5 seconds later.
        ReSetRandom();

    }

    private void OncloseBtn()
    {
        closeBtnAnim.Play();
        // ReSetRandom leaves randomEventID unchanged, so the close event below still carries the
        // current id.
        ReSetRandom();
        SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_Close");
        if (_currentTex.StrID.Equals("FreeMoney"))
        {
            // Closing a "FreeMoney" event still pays the base amount, with no multiplier and no
            // diamond cost.
            GameDataUtils._currentMoney += _money;
            cEvent._Money = _money;
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
            cEvent.GatherTypeAnim = 0;
            CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
        }
    }

    private static System.Action es;

    private void ReSetRandom()
    {
        // Disabling every button prevents a second click during the 0.5-second wait before the
        // panel closes.
        buttonNo.interactable = false;
        buttonADS.interactable = false;
        closeBtn.interactable = false;
        // Stops the ad poll so that it does not keep running after the panel is gone.
        GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowStateLuck");
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            PanelManager.instance.CloseCurrentPanel();
        }, 0.5f);
    }

    public void ShowInit(RandomContentText tex)
    {
        GameController._instance._mapRoot.RandomComeAgain();
        _currentTex = tex;

        Title.text = GameDataUtils.GetUnitLanguageStr(tex.Lebel);
        sendTitle.text = GameDataUtils.GetUnitLanguageStr(tex.LebelText);
        // The diamond button text is the localized "Get" followed by Button1. The ad button uses
        // the same prefix only for "FreeMoney".
        buttonNoText.text = GameDataUtils.GetUnitLanguageStr("Get") + tex.Button1;
        if (tex.StrID.Equals("FreeMoney"))
        {
            buttonADSText.text = GameDataUtils.GetUnitLanguageStr("Get") + tex.Button2;
        }
        else
            buttonADSText.text = GameDataUtils.GetUnitLanguageStr(tex.Button2);
        MoneyText.text = string.Empty;
        itemImage.color = Color.white;
        buttonDiamondX5Text.text = "x" + GameDataUtils._randomContent.GemCount.ToString();
        // The diamond option is usable only when the current diamond count covers GemCount;
        // otherwise it is disabled and greyed.
        if (GameDataUtils._currentDiamond >= GameDataUtils._randomContent.GemCount)
        {
            buttonNo.interactable = true;
            diamondImage.material = null;
            buttonNo.image.material = null;
            buttonNoText.material = null;
            buttonDiamondX5Text.material = null;
        }
        else
        {
            buttonNo.interactable = false;
            ImageGrey.OnImageGrey(diamondImage);
            ImageGrey.OnImageGrey(buttonNo.image);
            ImageGrey.OnTextGrey(buttonNoText);
            ImageGrey.OnTextGrey(buttonDiamondX5Text);
        }

        closeBtn.interactable = true;
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            buttonADS.interactable = true;
            buttonADS.image.material = null;
        }
        else
        {
            ImageGrey.OnImageGrey(buttonADS.image);
            buttonADS.interactable = false;
            // Any pending poll is cancelled before a new one starts.
            GameController._instance.mLogicScheduler.UnSchedule("loopCheckAdsShowStateLuck");
            loopCheckAdsShowStateLuck();
        }
        string iconpath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        switch (tex.StrID)
        {
            case "FreeGem":
                randomEventID = 1;
                HideNoButton();
                itemImage.sprite = PPTextureManage.getInstance().LoadAtlasSprite(iconpath, "gem");
                break;
            case "4Multi":
                randomEventID = 2;
                HideNoButton();
                itemImage.sprite = PPTextureManage.getInstance().LoadAtlasSprite(iconpath, "ICON_Multi_2");
                break;
            case "8Multi":
                randomEventID = 4;
                HideNoButton();
                itemImage.sprite = PPTextureManage.getInstance().LoadAtlasSprite(iconpath, "ICON_Multi_4");
                break;
            case "FreeMoney":
                randomEventID = 3;
                showNoButton();
                // With no sprite, a clear color hides the image, and the money text is shown in
                // its place.
                itemImage.sprite = null;
                itemImage.color = Color.clear;
                // Base amount is caculateUnLuckType() times the integer part of FreeMoneyTime; for
                // example, 500 × 3 = 1500.
                _money = GameController._instance.caculateUnLuckType() * (int)GameDataUtils._randomContent.FreeMoneyTime;
                MoneyText.text = GameDataUtils.getUnitOnePointString(_money, 1);
                break;
        }
        SDKSupervisorDemo.GADesignEvent("RandomEvent" + randomEventID + "_WindowsAppear");
    }

    /// <summary>
    /// 去除两倍
    /// </summary>
    private void HideNoButton()
    {
        buttonNo.gameObject.SetActive(false);
        buttonADS.gameObject.SetActive(true);
        // Assigning Vector2.up * 300 also sets x to 0, which centres the ad button horizontally
        // when it is the only button shown.
        buttonADS.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 300;
    }

    /// <summary>
    /// 展示两倍
    /// </summary>
    private void showNoButton()
    {
        buttonNo.gameObject.SetActive(true);
        buttonADS.gameObject.SetActive(true);
        // The ad button sits higher (y 359) when the diamond button is shown.
        buttonADS.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 359;
    }
}
