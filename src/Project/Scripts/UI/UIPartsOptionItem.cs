/*
 * Cell for the parts list: it keeps the base layout but routes presses to PartsItemPointDown and
 * upgrades through MapRoot.BuyOrUpgrateItemParts. A row is in video state when isVedioState is set
 * and its index equals cEventObj.partIndex; then UpdateContent starts, after 0.4 s, a
 * VedioToUpgrade loop that each second shows a red Free button when a video is available and greys
 * it otherwise, and a press plays the video instead of upgrading. Outside that state, holding the
 * button repeats the upgrade through the base timers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPartsOptionItem : UIOptionItem
{
  private MapRoot _mapRoot;

  protected override void Awake()
  {
    base.Awake();
    // Cached once; upgrades and the video-state check all go through this root.
    _mapRoot = GameController._instance._mapRoot;
  }

  public override void UpdateContent(OptionData item)
  {
    _CurrentItem = item;
    _LebelScend.text = item._mlebelData + item._munitStr;
    if (item.isMAX)
    {
      _LebelBtnText.text = "MAX";
    }
    else
    {
      _LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext);
    }
    _lebel.text = GameDataUtils._languageInfor.Upgrades[item._mlebel];
    indexID = item._indexID;
    _icon.sprite = item._msprite;
    // Unlike the other rows, the icon keeps its native size with no scaling.
    _icon.SetNativeSize();
    // Resets the sprite, since VedioToUpgrade may have left redSprite on this cell.
    ImageBtn.sprite = buttonNormal;
    if (item.IsUpgrades)
    {
      _btn.interactable = true;
      _TipsImage.sprite = lvup;
    }
    else if (item.isLock)
    {
      _btn.interactable = false;
      _TipsImage.sprite = iconLock;
    }
    else
    {
      _btn.interactable = true;
      _TipsImage.sprite = iconUnlock;
    }
    if (item.isNeedGery)
    {
      _btn.interactable = false;
      ImageGrey.OnTextGrey(_LebelBtnText);
      ImageGrey.OnImageGrey(ImageBtn);
    }
    else
    {
      _btn.interactable = true;
      // Hands both current materials to ImageGrey.SetMaterial before clearing them.
      ImageGrey.SetMaterial(_LebelBtnText.material);
      ImageGrey.SetMaterial(ImageBtn.material);
      _LebelBtnText.material = null;
      ImageBtn.material = null;
    }
    // The delayed start uses the key WaitForOneSecond while the loop runs under VedioToUpgrade;
    // the loop rechecks the state on every call, so a delayed start for a row that has left video
    // state does nothing.
    if (item.isVedioState && item._indexID == _mapRoot.cEventObj.partIndex)
    {
      GameController._instance.mLogicScheduler.Schedule(delegate
      {
        VedioToUpgrade();
      }, 0.4f, "WaitForOneSecond");
    }
    else
    {
      GameController._instance.mLogicScheduler.UnSchedule("VedioToUpgrade");
    }
  }

  protected override void ItemAddEventTrigger()
  {
    // Replaces the base registrations, with PartsItemPointDown in place of OnItemPointDown, which
    // is left empty below.
    GameController._instance.RemoveEventTrigger(_btn.GetComponent<EventTrigger>());
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, PartsItemPointDown);
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
  }

  protected override void OnItemPointDown(BaseEventData data)
  {
  }

  public override void OnBtnClick()
  {
    base.OnBtnClick();
  }

  protected override void UpgradesEvent()
  {
    _mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID);
  }

  protected void PartsItemPointDown(BaseEventData data)
  {
    if (!_btn.interactable)
    {
      return;
    }
    // In video state the press only starts the video; the reward callback upgrades with the extra
    // true argument, and no hold timer is started.
    if (_CurrentItem.isVedioState && _CurrentItem._indexID == _mapRoot.cEventObj.partIndex)
    {
      SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Click");
      SDKSupervisorDemo._ins.ShowADS(2, 13, delegate
      {
        SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Ads", new string[] { "2" });
        _mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID, true);
      });
      return;
    }
    btnAnim.Play();
    ImageBtn.sprite = buttonClick;
    isup = false;
    // Same call as UpgradesEvent, made directly.
    _mapRoot.BuyOrUpgrateItemParts(_CurrentItem._indexID);
    Count = 0f;
    TimeCounter();
  }

  /// <summary>
  /// Reruns itself every second while the row stays in video state, switching between the red Free
  /// button and the greyed one as video availability changes; it stops once the state no longer
  /// matches or RestoreItemStatus or UpdateContent cancels the key.
  /// </summary>
  private void VedioToUpgrade()
  {
    if (_CurrentItem.isVedioState && _CurrentItem._indexID == _mapRoot.cEventObj.partIndex)
    {
      if (SDKSupervisorDemo._ins.HasVideoADS)
      {
        _btn.interactable = true;
        _LebelBtnText.material = null;
        ImageBtn.material = null;
        _TipsImage.sprite = vedioImage;
        _LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Free");
        ImageBtn.sprite = redSprite;
      }
      else
      {
        _btn.interactable = false;
        ImageGrey.OnTextGrey(_LebelBtnText);
        _TipsImage.sprite = lvup;
        ImageGrey.OnImageGrey(ImageBtn);
        ImageBtn.sprite = buttonNormal;
      }
      GameController._instance.mLogicScheduler.Schedule(VedioToUpgrade, 1f, "VedioToUpgrade");
    }
  }
}
