/*
 * Shows a random special-event popup and, when the player takes it, adds the buff named by the
 * event's StrID to the map root, dispatches buffs and closes the panel. Awake finds the panel's
 * title, text, image and two buttons by child path and wires their clicks. InitRandomEventSP must
 * then be given the event row and its sprite, which localizes the texts and stores the row for the
 * take button.
 */
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 随机特殊事件：领取后开启对应的特殊 Buff
/// </summary>
public class UIRandomEventSP : BaseView
{
    private Text _title;
    private Text _content;
    private Image _itemImage;
    private Button _takeBtn;
    private Text _takeText;
    private Button _closeBtn;
    private RandomContentText _currentTex;

    private void Awake()
    {
        _title = transform.Find("Panel_RandomEvent/Title").GetComponent<Text>();
        _content = transform.Find("Panel_RandomEvent/Text").GetComponent<Text>();
        _itemImage = transform.Find("Panel_RandomEvent/Image").GetComponent<Image>();
        _takeBtn = transform.Find("Panel_RandomEvent/Button").GetComponent<Button>();
        _takeText = _takeBtn.transform.Find("Text").GetComponent<Text>();
        _closeBtn = transform.Find("Panel_RandomEvent/Button_Close").GetComponent<Button>();
        _takeBtn.onClick.AddListener(OnTakeBtn);
        _closeBtn.onClick.AddListener(OnCloseBtn);
    }

    public void InitRandomEventSP(RandomContentText tex, Sprite buffSprite)
    {
        _currentTex = tex;
        _title.text = GameDataUtils.GetUnitLanguageStr(tex.Lebel);
        _content.text = GameDataUtils.GetUnitLanguageStr(tex.LebelText);
        _takeText.text = GameDataUtils.GetUnitLanguageStr(tex.Button1);
        _itemImage.sprite = buffSprite;
    }

    private void OnTakeBtn()
    {
        // A null or empty StrID grants nothing but still closes the panel. _currentTex is read
        // here, so InitRandomEventSP must have run before the button is pressed.
        if (!string.IsNullOrEmpty(_currentTex.StrID))
        {
            GameController._instance._mapRoot.AddDefineBuff(_currentTex.StrID);
            GameController._instance._mapRoot.DispatchBuff();
        }
        PanelManager.instance.CloseCurrentPanel();
    }

    private void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
