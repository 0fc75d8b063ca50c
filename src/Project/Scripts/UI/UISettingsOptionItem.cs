/*
 * Settings row: it shows the item's texts and icon and, for the NOADS row, starts an in-app
 * purchase. Once GameDataUtils.removeAds is set the row is greyed and labelled Gained. The pointer
 * handlers only swap the sprite and UpgradesEvent is empty, so holding the button repeats nothing.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISettingsOptionItem : UIOptionItem
{
  protected override void Awake()
  {
    base.Awake();
  }

  public override void UpdateContent(OptionData item)
  {
    _CurrentItem = item;
    _LebelBtnText.text = item._mButtonText;
    _lebel.text = item._mlebel;
    _LebelScend.text = item._mScnedLabel;
    _icon.sprite = item._msprite;
    _icon.SetNativeSize();
    _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
    // Only the NOADS row can be disabled, and only after ads were removed.
    if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds)
    {
      _btn.interactable = false;
      _LebelBtnText.text = "Gained";
      ImageGrey.OnImageGrey(ImageBtn);
    }
    else
    {
      _btn.interactable = true;
      _LebelBtnText.text = item._mButtonText;
      ImageBtn.material = null;
    }
  }

  protected override void ItemAddEventTrigger()
  {
    base.ItemAddEventTrigger();
  }

  protected override void OnItemPointDown(BaseEventData data)
  {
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

  protected override void OnItemPointExit(BaseEventData data)
  {
    ImageBtn.sprite = buttonNormal;
  }

  public override void OnBtnClick()
  {
    base.OnBtnClick();
    if (_CurrentItem._mStrID.Equals("NOADS"))
    {
      // Only a callback state of 1 applies the purchase: the flag is set, the SDK is told to
      // remove ads and the settings list is asked to refresh.
      GameController._instance.m_Purchaser.DoIapPurchase(7, delegate(int state)
      {
        if (!state.Equals(1))
        {
          return;
        }
        GameDataUtils.removeAds = true;
        SDKSupervisorDemo._ins.RemoveADS();
        CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl");
      });
    }
  }

  protected override void UpgradesEvent()
  {
  }
}
