/*
 * Base cell for the option lists: Awake finds the child widgets by path and loads shared sprites,
 * UpdateContent fills one OptionData row, and the pointer handlers repeat UpgradesEvent while the
 * button is held. A press calls UpgradesEvent once, then TimeCounter ticks every 0.1 s on
 * GameController's logic scheduler until about half a second has built up, after which OnHoldPoint
 * calls UpgradesEvent every 0.1 s. Release or exit sets isup and cancels both scheduled keys.
 * Subclasses override UpdateContent, UpgradesEvent, OnBtnClick and the trigger setup to change
 * what a row shows and does.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIOptionItem : BaseCell<OptionData>
{
  protected Text _lebel;

  protected Text _LebelScend;

  protected Text _LebelBtnText;

  protected Image _icon;

  protected Image _TipsImage;

  protected Image ImageBtn;

  protected Button _btn;

  protected PPTextureManage pPTextureManage;

  protected Sprite lvup;

  protected Sprite iconLock;

  protected Sprite iconUnlock;

  protected Sprite buttonNormal;

  protected Sprite buttonClick;

  protected Sprite ICON_Unlock;

  protected Sprite vedioImage;

  protected Sprite redSprite;

  /// <summary>
  /// Passed to BuyOrUpgrateItemBall; copied from item._indexID in UpdateContent.
  /// </summary>
  [HideInInspector]
  public int indexID;

  protected string texStrPath;

  protected Animation btnAnim;

  protected OptionData _CurrentItem;

  /// <summary>
  /// Hold time counted by TimeCounter in 0.1 steps; zeroed on every press, release and exit.
  /// </summary>
  protected float Count;

  /// <summary>
  /// False while the pointer is held; TimeCounter and OnHoldPoint both check it, so a call already
  /// scheduled does nothing once release or exit sets it true.
  /// </summary>
  protected bool isup;

  protected Vector3 _scalevalue = new Vector3(1.2f, 1f, 1f);

  public Image ButtonImage
  {
    get
    {
      return _btn.image;
    }
  }

  protected override void Awake()
  {
    base.Awake();
    // Each path must exist under this cell in the prefab; if Find returns null, the GetComponent
    // call throws.
    _lebel = transform.Find("Lebel").GetComponent<Text>();
    _LebelScend = transform.Find("LebelScend").GetComponent<Text>();
    _LebelBtnText = transform.Find("Button_Buy/Text").GetComponent<Text>();
    _icon = transform.Find("ICON").GetComponent<Image>();
    _TipsImage = transform.Find("Button_Buy/Image").GetComponent<Image>();
    _btn = transform.Find("Button_Buy").GetComponent<Button>();
    ImageBtn = _btn.transform.Find("ImageBtn").GetComponent<Image>();
    pPTextureManage = PPTextureManage.getInstance();
    texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
    lvup = pPTextureManage.LoadAtlasSprite(texStrPath, "LvUp");
    iconLock = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_Lock");
    iconUnlock = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_Unlock");
    // Keeps the prefab's own sprite as the normal look before any handler swaps it.
    buttonNormal = ImageBtn.sprite;
    buttonClick = pPTextureManage.LoadAtlasSprite(texStrPath, "Button_yellow");
    redSprite = pPTextureManage.LoadAtlasSprite(texStrPath, "Button_red");
    ICON_Unlock = pPTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), "ICON_Unlock");
    vedioImage = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_ADS");
    btnAnim = _btn.GetComponent<Animation>();
    _btn.onClick.AddListener(OnBtnClick);
    // Called through a virtual method, so a subclass override replaces these registrations.
    ItemAddEventTrigger();
  }

  protected virtual void ItemAddEventTrigger()
  {
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, OnItemPointDown);
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
  }

  protected virtual void ItemAddEventTrigger(Callback<BaseEventData> onPointerDown)
  {
    GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, onPointerDown);
  }

  protected virtual void OnItemPointDown(BaseEventData data)
  {
    if (!_btn.interactable)
    {
      return;
    }
    btnAnim.Play();
    ImageBtn.sprite = buttonClick;
    isup = false;
    // One upgrade happens on the press itself, before any hold delay.
    UpgradesEvent();
    Count = 0f;
    // The first tick runs at once, so Count is already 0.1 when the press ends.
    TimeCounter();
  }

  protected virtual void OnItemPointUp(BaseEventData data)
  {
    isup = true;
    Count = 0f;
    // Rows in video state keep their current sprite.
    if (!_CurrentItem.isVedioState)
    {
      ImageBtn.sprite = buttonNormal;
    }
    // The keys are fixed strings, the same for every cell on the one scheduler.
    GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
    GameController._instance.mLogicScheduler.UnSchedule("OnHoldPoint");
  }

  protected virtual void OnItemPointExit(BaseEventData data)
  {
    isup = true;
    Count = 0f;
    if (!_CurrentItem.isVedioState)
    {
      ImageBtn.sprite = buttonNormal;
    }
    GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
    GameController._instance.mLogicScheduler.UnSchedule("OnHoldPoint");
  }

  /// <summary>
  /// Adds 0.1 per call and reschedules itself 0.1 s later until Count reaches 0.5, then hands over
  /// to OnHoldPoint; counting the immediate first call, that is about half a second after the
  /// press.
  /// </summary>
  protected void TimeCounter()
  {
    if (!isup)
    {
      Count += 0.1f;
      if (Count >= 0.5f)
      {
        OnHoldPoint();
        Count = 0f;
        GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
      }
      else
      {
        GameController._instance.mLogicScheduler.Schedule(TimeCounter, 0.1f, "TimeCounter");
      }
    }
  }

  /// <summary>
  /// Repeats UpgradesEvent every 0.1 s while held, stopping without rescheduling once the item is
  /// at MAX or in video state.
  /// </summary>
  private void OnHoldPoint()
  {
    if (!isup)
    {
      if (_CurrentItem.isMAX)
      {
        return;
      }
      if (_CurrentItem.isVedioState)
      {
        return;
      }
      UpgradesEvent();
      GameController._instance.mLogicScheduler.Schedule(OnHoldPoint, 0.1f, "OnHoldPoint");
    }
  }

  protected virtual void UpgradesEvent()
  {
    GameController._instance._mapRoot.BuyOrUpgrateItemBall(indexID);
  }

  /// <summary>
  /// Cancels the video loop run by the parts row, then enables or greys the button, restores the
  /// level-up tip and reformats the button text from _CurrentItem.
  /// </summary>
  public void RestoreItemStatus(bool isGrey)
  {
    GameController._instance.mLogicScheduler.UnSchedule("VedioToUpgrade");
    if (!isGrey)
    {
      _btn.interactable = true;
      _LebelBtnText.material = null;
      ImageBtn.material = null;
      _TipsImage.sprite = lvup;
    }
    else
    {
      _btn.interactable = false;
      ImageGrey.OnTextGrey(_LebelBtnText);
      _TipsImage.sprite = lvup;
      ImageGrey.OnImageGrey(ImageBtn);
    }
    _LebelBtnText.text = GameDataUtils.getUnitOnePointString(_CurrentItem._mlebelBtntext);
  }

  public override void UpdateContent(OptionData item)
  {
    _CurrentItem = item;
    _LebelScend.text = GameDataUtils.getUnitOnePointString(item._mlebelPrice);
    _LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext);
    // The label key looks up VehicleInfor in the loaded language data.
    _lebel.text = GameDataUtils._languageInfor.VehicleInfor[item._mlebel];
    indexID = item._indexID;
    if (item.isLock)
    {
      _icon.sprite = ICON_Unlock;
    }
    else
    {
      _icon.sprite = item._msprite;
    }
    _icon.SetNativeSize();
    _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
    // The tip icon follows IsUpgrades first, then isLock, else the unlock icon.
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
    // Sets interactable last, so this check decides whether the button works whatever the branch
    // above chose; greyed rows also get the normal sprite back.
    if (item.isNeedGery)
    {
      _btn.interactable = false;
      ImageGrey.OnTextGrey(_LebelBtnText);
      ImageBtn.sprite = buttonNormal;
      ImageGrey.OnImageGrey(ImageBtn);
    }
    else
    {
      _btn.interactable = true;
      _LebelBtnText.material = null;
      ImageBtn.material = null;
    }
  }

  /// <summary>
  /// Empty hook wired to the button's onClick in Awake; subclasses call base and then act.
  /// </summary>
  public virtual void OnBtnClick()
  {
  }
}
