/*
 * Shows the privacy notice: a localized title, a fixed English body text, and a close button that
 * closes the current panel.
 */
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 隐私协议
/// </summary>
public class EUAgreement : BaseView
{
    private Text _title;
    private Text _content;
    private Button _closeBtn;

    private void Awake()
    {
        _title = transform.Find("Title").GetComponent<Text>();
        _content = transform.Find("Text").GetComponent<Text>();
        _closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        _closeBtn.onClick.AddListener(OnCloseBtn);
        _title.text = GameDataUtils.GetUnitLanguageStr("PRIVACY");
        // Unlike the title, the body text is not passed through localization.
        _content.text = "We use your device's identifiers and game events only to show ads and to measure and improve the game. No other personal data is collected.";
    }

    private void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
