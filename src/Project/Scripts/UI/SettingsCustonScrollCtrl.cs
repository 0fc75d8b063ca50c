/*
 * Fills the list with UISettingsOptionItem cells from GameDataUtils._SettingsOptionData on Start,
 * and refills it whenever the event keyed by this class's name fires.
 */
using CommonWorkFlow;

/// <summary>
/// 设置列表（UISettingsOptionItem）
/// </summary>
public class SettingsCustonScrollCtrl : BaseController<OptionData>
{
    private void Start()
    {
        Fill<UISettingsOptionItem>(GameDataUtils._SettingsOptionData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SettingsCustonScrollCtrl", Refresh);
    }

    private void Refresh(string str, CEventObj cobj)
    {
        Fill<UISettingsOptionItem>(GameDataUtils._SettingsOptionData);
    }
}
