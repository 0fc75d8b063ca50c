/*
 * Renders one shop row and handles its purchase. UpdateContent fills the row from an OptionData
 * and localizes two special rows. It also greys or enables the buy button, depending on whether a
 * one-time item is already owned or a rewarded video is ready. OnBtnClick maps the row's string ID
 * to a purchase product index or to a rewarded ad. Each success callback adds diamonds, raises
 * refresh events and starts the flying-gem animation. GameDataUtils.isShowStop is set on every
 * click and cleared first thing in each purchase callback.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIShopOptionItem : UIOptionItem
{
    // KPI
    private static Dictionary<string, int> kpiStateDict = new Dictionary<string, int>(){
        {"INIT",0},
        {"READY",1},
        {"RUN",2},
        {"FINISH",3},
        {"BREAKOFF",4},
        {"CANNOT",5},
        {"NON_EXIST",6},
    };
    // KPI END

    private CEventObj cEvent = new CEventObj();

    public UIShopOptionItem() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateContent(OptionData item)
    {
        // Kept so OnBtnClick can later switch on its _mStrID.
        _CurrentItem = item;
        _lebel.text = item._mlebel;
        _LebelScend.text = item._mScnedLabel;
        _icon.sprite = item._msprite;
        _icon.SetNativeSize();
        // After snapping to the sprite's native size, the icon is shrunk to 80 percent on both
        // axes; for example, 100x60 becomes 80x48.
        _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
        // The NOADS and Once100G rows replace one text taken from the data with a localized
        // string.
        if (item._mStrID.Equals("NOADS"))
        {
            _lebel.text = GameDataUtils.GetUnitLanguageStr("NO ADS");
        }
        else if (item._mStrID.Equals("Once100G"))
        {
            _LebelScend.text = GameDataUtils.GetUnitLanguageStr("Starter");
        }
        // An owned one-time item gets a disabled, greyed button labelled Gained. Every other row
        // is re-enabled and its material set to null, which undoes any grey left from an earlier
        // call.
        if (item._mStrID.Equals("Once100G") && GameDataUtils.SpecitalBuy)
        {
            _btn.interactable = false;
            _LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds)
        {
            _btn.interactable = false;
            _LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
            _btn.interactable = true;
            _LebelBtnText.text = item._mButtonText;
            ImageBtn.material = null;
        }

        // This check runs after the branch above and overrides its enabled state: FreeGem can be
        // pressed only while a video ad is ready, and it shows the tips image in place of the
        // button text.
        if (item._mStrID.Equals("FreeGem"))
        {
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                _btn.interactable = true;
                ImageBtn.material = null;
            }
            else
            {
                _btn.interactable = false;
                ImageGrey.OnImageGrey(ImageBtn);
            }
            _TipsImage.gameObject.SetActive(true);
            _LebelBtnText.gameObject.SetActive(false);
        }
        else
        {
            _TipsImage.gameObject.SetActive(false);
            _LebelBtnText.gameObject.SetActive(true);
        }
    }

    protected override void ItemAddEventTrigger()
    {
        base.ItemAddEventTrigger();
    }

    protected override void OnItemPointDown(BaseEventData data)
    {
        // A disabled button keeps its normal sprite when pressed.
        if (!_btn.interactable)
        {
            return;
        }
        ImageBtn.sprite = buttonClick;


    }

    protected override void OnItemPointUp(BaseEventData data)
    {


        base.OnItemPointUp(data);
    }

    /// <summary>
    /// Restores the normal sprite whether or not the button is interactable, undoing the pressed
    /// look set in OnItemPointDown.
    /// </summary>
    protected override void OnItemPointExit(BaseEventData data)
    {
        ImageBtn.sprite = buttonNormal;
    }

    // KPI
    public override void OnBtnClick()
    {
        base.OnBtnClick();
        // Set before any purchase starts; each purchase callback below clears it before checking
        // the result, on success and failure alike.
        GameDataUtils.isShowStop = true;
        switch (_CurrentItem._mStrID)
        {
            case "NOADS":
                SDKSupervisorDemo.GADesignEvent("Noads_Click");
                // The first argument is a product index: 7 for NOADS, 0 to 6 for the starter pack
                // and the diamond packs in ascending size, and 11 for 15000G. Only a state equal
                // to 1 counts as success; any other value logs a failed payment and grants
                // nothing.
                GameController._instance.m_Purchaser.DoIapPurchase(7, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Noads_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Noads_PaySuccess");
                    // Ads are turned off both in the game data flag and in the ad SDK, then an
                    // event refreshes the settings list.
                    GameDataUtils.removeAds = true;
                    SDKSupervisorDemo._ins.RemoveADS();
                    CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl");
                });
                break;
            case "FreeGem":
                SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Click");
                // The reward callback takes no state argument and grants 10 diamonds each time it
                // runs.
                SDKSupervisorDemo._ins.ShowADS(2, 8, () =>
                {
                    GameDataUtils._currentDiamond += 10;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Ads", "2");

                    ShowDiamondAnimation();
                });
                break;
            case "Once100G":
                SDKSupervisorDemo.GADesignEvent("Starter_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(0, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Starter_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Starter_PaySuccess");
                    GameDataUtils._currentDiamond += 100;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    // The starter pack also opens a gather reward equal to caculateUnLuckType's
                    // result times 7200; for example, a result of 3 gives 21600.
                    var gather = GameController._instance.caculateUnLuckType();
                    gather *= 7200;
                    GameController._instance.OpenUIGather(gather);
                    // SpecitalBuy is set before the shop refresh event, so any later UpdateContent
                    // call shows this row as Gained and disabled.
                    GameDataUtils.SpecitalBuy = true;
                    ShowDiamondAnimation();
                    CommonFlowEventMonitor._ins.DispatchDBEvent("ShopCustonScrollCtrl");
                });
                break;
            case "100G":
                SDKSupervisorDemo.GADesignEvent("Diamond100_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(1, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond100_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond100_PaySuccess");
                    // Each diamond pack adds the amount named in its ID, raises UpGentext so
                    // diamond displays can redraw, then plays the gem animation.
                    GameDataUtils._currentDiamond += 100;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "265G":
                SDKSupervisorDemo.GADesignEvent("Diamond265_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(2, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond265_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond265_PaySuccess");
                    GameDataUtils._currentDiamond += 265;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "550G":
                SDKSupervisorDemo.GADesignEvent("Diamond550_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(3, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond550_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond550_PaySuccess");
                    GameDataUtils._currentDiamond += 550;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "1150G":
                SDKSupervisorDemo.GADesignEvent("Diamond1150_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(4, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond1150_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond1150_PaySuccess");
                    GameDataUtils._currentDiamond += 1150;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "3125G":
                SDKSupervisorDemo.GADesignEvent("Diamond3125_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(5, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond3125_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond3125_PaySuccess");
                    GameDataUtils._currentDiamond += 3125;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "7500G":
                SDKSupervisorDemo.GADesignEvent("Diamond7500_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(6, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond7500_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond7500_PaySuccess");
                    GameDataUtils._currentDiamond += 7500;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
            case "15000G":
                SDKSupervisorDemo.GADesignEvent("Diamond15000_Click");
                GameController._instance.m_Purchaser.DoIapPurchase(11, (state) =>
                {
                    GameDataUtils.isShowStop = false;
                    if (!state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond15000_PayFail");
                        return;
                    }
                    SDKSupervisorDemo.GADesignEvent("Diamond15000_PaySuccess");
                    GameDataUtils._currentDiamond += 15000;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
                    ShowDiamondAnimation();
                });
                break;
        }
    }
    /// <summary>
    /// Overridden with an empty body, so a shop row does nothing on this call.
    /// </summary>
    protected override void UpgradesEvent()
    {

    }
    /// <summary>
    /// Reuses the single cEvent: it starts from the icon's world position with the GEM type, and is
    /// then handed to ShowCoinAnimation listeners.
    /// </summary>
    private void ShowDiamondAnimation()
    {
        // 开启飞钻石动画
        cEvent.StartPos = _icon.transform.position;
        cEvent.GatherTypeAnim = CEventObj.AnimType.GEM;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
    }
}
