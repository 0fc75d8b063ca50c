/*
 * Shows the parts upgrade list from GameDataUtils._PartsOptionData, copying each row's _mStrID
 * into its label before the first fill. Three events drive it. "UpdataPatrsScrollItem" just
 * refills the list. "AddAppointBallData" and "DeleteAppointBallData" set or clear the video flag
 * of the row at the event's partIndex and then refill.
 */
using CommonWorkFlow;

/// <summary>
/// 部件升级列表（UIPartsOptionItem）
/// </summary>
public class PatrsCustonScrollCtrl : BaseController<OptionData>
{
    private void Start()
    {
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            OptionData item = GameDataUtils._PartsOptionData[i];
            // The label key is the row's string ID, written back so every later Fill uses it.
            item._mlebel = item._mStrID;
            GameDataUtils._PartsOptionData[i] = item;
        }
        Fill<UIPartsOptionItem>(GameDataUtils._PartsOptionData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataPatrsScrollItem", UpdataPatrsScrollItem);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AddAppointBallData", AddAppointBallData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("DeleteAppointBallData", DeleteAppointBallData);
    }

    private void UpdataPatrsScrollItem(string str, CEventObj cobj)
    {
        Fill<UIPartsOptionItem>(GameDataUtils._PartsOptionData);
    }

    /// <summary>
    /// 钱不够升级时该部件可看视频免费升级
    /// </summary>
    private void AddAppointBallData(string str, CEventObj cobj)
    {
        SetVedioState(cobj, true);
    }

    private void DeleteAppointBallData(string str, CEventObj cobj)
    {
        SetVedioState(cobj, false);
    }

    private void SetVedioState(CEventObj cobj, bool isVedio)
    {
        // A null event object or a partIndex outside 0..Count-1 is ignored. With 5 parts, an index
        // of 5 or -1 changes nothing and skips the refill.
        if (cobj == null || cobj.partIndex < 0 || cobj.partIndex >= GameDataUtils._PartsOptionData.Count)
        {
            return;
        }
        OptionData item = GameDataUtils._PartsOptionData[cobj.partIndex];
        // The row is read, changed and written back by index, and the whole list is refilled so
        // the cell shows the new video state.
        item.isVedioState = isVedio;
        GameDataUtils._PartsOptionData[cobj.partIndex] = item;
        Fill<UIPartsOptionItem>(GameDataUtils._PartsOptionData);
    }
}
