/*
 * Fills the list with UIBoostOptionItem cells from GameDataUtils._BoostOptionData on Start, and
 * refills it on each "UpdataBootScrollItem" event.
 */
using CommonWorkFlow;

/// <summary>
/// 加速列表（UIBoostOptionItem）
/// </summary>
public class BoostCustonScrollCtrl : BaseController<OptionData>
{
    private void Start()
    {
        Fill<UIBoostOptionItem>(GameDataUtils._BoostOptionData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBootScrollItem", Refresh);
    }

    private void Refresh(string str, CEventObj cobj)
    {
        Fill<UIBoostOptionItem>(GameDataUtils._BoostOptionData);
    }
}
