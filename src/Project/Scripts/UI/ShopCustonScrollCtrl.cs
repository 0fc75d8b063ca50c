/*
 * Fills the list with UIShopOptionItem cells from GameDataUtils._ShopOptionData on Start, and
 * refills it on each "ShopCustonScrollCtrl" event.
 */
using CommonWorkFlow;

/// <summary>
/// 商店列表（UIShopOptionItem）
/// </summary>
public class ShopCustonScrollCtrl : BaseController<OptionData>
{
    private void Start()
    {
        Fill<UIShopOptionItem>(GameDataUtils._ShopOptionData);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShopCustonScrollCtrl", Refresh);
    }

    private void Refresh(string str, CEventObj cobj)
    {
        Fill<UIShopOptionItem>(GameDataUtils._ShopOptionData);
    }
}
