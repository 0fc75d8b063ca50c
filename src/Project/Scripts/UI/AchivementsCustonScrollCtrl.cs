/*
 * On Start, fills the list with UIAchievementOptionItem cells from
 * GameDataUtils._achievementsData, and refills it from the same data whenever the
 * "UpdataAchievementsScrollItem" event fires.
 */
using CommonWorkFlow;

/// <summary>
/// 成就列表（UIAchievementOptionItem）
/// </summary>
public class AchivementsCustonScrollCtrl : BaseController<AchievementOptionData>
{
    private void Start()
    {
        Fill<UIAchievementOptionItem>(GameDataUtils._achievementsData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataAchievementsScrollItem", UpdataAchievementsScrollItem);
    }

    private void UpdataAchievementsScrollItem(string str, CEventObj cobj)
    {
        Fill<UIAchievementOptionItem>(GameDataUtils._achievementsData);
    }
}
