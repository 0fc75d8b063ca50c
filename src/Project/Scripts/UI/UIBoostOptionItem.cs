/*
 * Drives one row of the boost list: UpdateContent fills the labels and picks the button state,
 * Update keeps two time texts current, and OnBtnClick carries out the chosen boost. Rows with the
 * IDs FastCash2H and CashX2 are paid by watching a video through SDKSupervisorDemo, while the
 * other IDs are paid from GameDataUtils._currentDiamond. The pointer handlers only swap the button
 * sprite, so unlike the base item there is no press-and-hold repeat. Both payment paths report to
 * analytics through GADesignEvent and dispatch events on CommonFlowEventMonitor.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBoostOptionItem : UIOptionItem
{
  /// <summary>
  /// Tip icon for rows paid by video; tipgen is the gem icon for diamond-priced rows.
  /// </summary>
  private Sprite tipads;

  private Sprite tipgen;

  protected override void Awake()
  {
    base.Awake();
    // Must run after base.Awake, because pPTextureManage and texStrPath are only set there.
    tipads = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_ADS");
    tipgen = pPTextureManage.LoadAtlasSprite(texStrPath, "gem");
  }

  public override void UpdateContent(OptionData item)
  {
    // The base UpdateContent is not called, so indexID and the base lock and upgrade tip logic are
    // not applied to boost rows.
    _CurrentItem = item;
    _lebel.text = GameDataUtils.GetUnitLanguageStr(item._mlebel);
    _LebelBtnText.text = item._mButtonText;
    // For these four IDs the second label holds a language key and is translated; for every other
    // ID it is shown as given.
    if (item._mStrID.Equals("CashX4") || item._mStrID.Equals("CashX8") || item._mStrID.Equals("CashX16") || item._mStrID.Equals("CashX32"))
      _LebelScend.text = GameDataUtils.GetUnitLanguageStr(item._mScnedLabel);
    else
      _LebelScend.text = item._mScnedLabel;
    _icon.sprite = item._msprite;
    _icon.SetNativeSize();
    // Shrinks the icon to 80% of its native size, e.g. a 100×60 sprite ends up 80×48.
    _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
    if (item._mStrID.Equals("FastCash2H") || item._mStrID.Equals("CashX2"))
    {
      _TipsImage.rectTransform.anchoredPosition = Vector2.zero;
      _TipsImage.sprite = tipads;
      _TipsImage.gameObject.SetActive(true);
      ImageBtn.material = null;
      _btn.interactable = true;
      // The ad icon takes the place of the button text; the text is cleared before the cooldown
      // check, which may put the remaining time back.
      _LebelBtnText.text = string.Empty;
      // Only FastCash2H has a cooldown: while FastCashCD is above zero the button is greyed, the
      // ad icon hidden and the time shown, and the ad check is skipped; otherwise the button works
      // only if a video is available.
      if ((GameDataUtils.FastCashCD > 0L) && item._mStrID.Equals("FastCash2H"))
      {
        _btn.interactable = false;
        ImageGrey.OnImageGrey(ImageBtn);
        _TipsImage.gameObject.SetActive(false);
        _LebelBtnText.text = GameController._instance._mapRoot.timeText;
      }
      else if (SDKSupervisorDemo._ins.HasVideoADS)
      {
        ImageBtn.material = null;
        _btn.interactable = true;
      }
      else
      {
        ImageGrey.OnImageGrey(ImageBtn);
        _btn.interactable = false;
      }
    }
    else
    {
      // Diamond-priced rows show the gem icon 55 units left of centre and keep the _mButtonText
      // text; the button is always enabled here and the balance is only checked on click.
      _TipsImage.rectTransform.anchoredPosition = Vector2.left * 55f;
      _TipsImage.sprite = tipgen;
      _TipsImage.gameObject.SetActive(true);
      ImageBtn.material = null;
      _btn.interactable = true;
    }
  }

  /// <summary>
  /// Polls every frame: while the FastCash2H cooldown runs, or the buff at index 2 of _AllBuffsList
  /// has time left on the CashX2 row, it copies the time strings held by the map root into the
  /// labels. Relies on UpdateContent having set _CurrentItem.
  /// </summary>
  private void Update()
  {
    if ((GameDataUtils.FastCashCD > 0L) && (_CurrentItem._mStrID.Equals("FastCash2H")))
    {
      _LebelBtnText.text = GameController._instance._mapRoot.timeText;
    }
    if ((GameDataUtils._AllBuffsList[2].duration > 0) && (_CurrentItem._mStrID.Equals("CashX2")))
    {
      _LebelScend.text = GameController._instance._mapRoot.timeTextBuffADS;
    }
  }

  protected override void ItemAddEventTrigger()
  {
    base.ItemAddEventTrigger();
  }

  /// <summary>
  /// Replaces the base press handler: no animation, no immediate UpgradesEvent and no hold timer,
  /// only the pressed sprite.
  /// </summary>
  protected override void OnItemPointDown(BaseEventData data)
  {
    if (!_btn.interactable)
    {
      return;
    }
    ImageBtn.sprite = buttonClick;
  }

  /// <summary>
  /// The base handler sets isup, zeroes Count, cancels the hold timers and restores the normal
  /// sprite unless the row is in video state.
  /// </summary>
  protected override void OnItemPointUp(BaseEventData data)
  {
    base.OnItemPointUp(data);
  }

  /// <summary>
  /// Only restores the sprite; no timers need cancelling because the press never started any.
  /// </summary>
  protected override void OnItemPointExit(BaseEventData data)
  {
    ImageBtn.sprite = buttonNormal;
  }

  public override void OnBtnClick()
  {
    base.OnBtnClick();
    // Base amount for the timed payouts, read once per click; the ad callback captures this local,
    // so it is multiplied only when the reward arrives.
    BigInteger gold = GameController._instance.caculateUnLuckType();

    switch (_CurrentItem._mStrID)
    {
      case "FastCash2H":
        SDKSupervisorDemo.GADesignEvent("FashCash2h_Click");
        // Nothing is granted until the SDK invokes this callback; the case breaks at once, so
        // UpGentext below is dispatched before any reward.
        SDKSupervisorDemo._ins.ShowADS(2, 9, delegate
        {
          // Example: a base of 10 pays 72,000; FastCashCD is then set to 7200, which puts this row
          // in its cooldown state in UpdateContent and Update.
          gold *= 7200;
          GameController._instance.OpenUIGather(gold);
          GameDataUtils.FastCashCD = 7200L;
          GameController._instance._mapRoot.LoopFastCashCD();
          // Asks the boost list to redraw so this row picks up the new cooldown.
          CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem", null);
          SDKSupervisorDemo.GADesignEvent("FashCash2h_Ads", new string[] { "2" });
        });
        break;
      case "FastCash24H":
        SDKSupervisorDemo.GADesignEvent("FastCash_24h_Click");
        // The balance must cover the whole price: with 49 diamonds the shop opens and the method
        // returns before UpGentext; with exactly 50 the purchase goes through and leaves 0.
        if (GameDataUtils._currentDiamond - 50f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("FastCash_24h_Success");
        GameDataUtils._currentDiamond -= 50f;
        // The 24H, 3D and 7D cases share this pattern with prices 50, 125 and 200 and multipliers
        // 86400, 259200 and 604800.
        gold *= 86400;
        GameController._instance.OpenUIGather(gold);
        break;
      case "FastCash3D":
        SDKSupervisorDemo.GADesignEvent("FastCash_3day_Click");
        if (GameDataUtils._currentDiamond - 125f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("FastCash_3day_Success");
        GameDataUtils._currentDiamond -= 125f;
        gold *= 259200;
        GameController._instance.OpenUIGather(gold);
        break;
      case "FastCash7D":
        SDKSupervisorDemo.GADesignEvent("FastCash_7day_Click");
        if (GameDataUtils._currentDiamond - 200f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("FastCash_7day_Success");
        GameDataUtils._currentDiamond -= 200f;
        gold *= 604800;
        GameController._instance.OpenUIGather(gold);
        break;
      case "CashX2":
        SDKSupervisorDemo.GADesignEvent("x2Cash_Click");
        SDKSupervisorDemo._ins.ShowADS(2, 10, delegate
        {
          // The buff is added by the map root under the row's ID; Update then shows the second
          // label from the buff at index 2 of _AllBuffsList while its duration is positive.
          GameController._instance._mapRoot.AddDefineBuff("CashX2");
          CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem", null);
          SDKSupervisorDemo.GADesignEvent("x2Cash_Ads", new string[] { "2" });
        });
        break;
      case "CashX4":
        SDKSupervisorDemo.GADesignEvent("x4Cash_Click");
        // The multiplier rows use the same balance check: 450, 825, 1450 and 2750 diamonds for x4,
        // x8, x16 and x32, each adding the buff named by its ID.
        if (GameDataUtils._currentDiamond - 450f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("x4Cash_Success");
        GameDataUtils._currentDiamond -= 450f;
        GameController._instance._mapRoot.AddDefineBuff("CashX4");
        break;
      case "CashX8":
        SDKSupervisorDemo.GADesignEvent("x8Cash_Click");
        if (GameDataUtils._currentDiamond - 825f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("x8Cash_Success");
        GameDataUtils._currentDiamond -= 825f;
        GameController._instance._mapRoot.AddDefineBuff("CashX8");
        break;
      case "CashX16":
        SDKSupervisorDemo.GADesignEvent("x16Cash_Click");
        if (GameDataUtils._currentDiamond - 1450f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("x16Cash_Success");
        GameDataUtils._currentDiamond -= 1450f;
        GameController._instance._mapRoot.AddDefineBuff("CashX16");
        break;
      case "CashX32":
        SDKSupervisorDemo.GADesignEvent("x32Cash_Click");
        if (GameDataUtils._currentDiamond - 2750f < 0f)
        {
          CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
          return;
        }
        SDKSupervisorDemo.GADesignEvent("x32Cash_Success");
        GameDataUtils._currentDiamond -= 2750f;
        GameController._instance._mapRoot.AddDefineBuff("CashX32");
        break;
    }
    // Reached after every purchase or ad request and for an ID that matches no case; skipped
    // whenever a diamond check fails.
    CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
  }

  /// <summary>
  /// Empty, so a boost row never reaches the base BuyOrUpgrateItemBall call.
  /// </summary>
  protected override void UpgradesEvent()
  {
  }
}
