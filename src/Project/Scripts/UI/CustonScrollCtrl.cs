/*
 * Builds the vehicle list from GameDataUtils._ballOptionData after first writing each row's label
 * key and atlas sprite back into that shared list, then refills it on "UpdataBallScrollItem"
 * events. InitItems runs its body once, whether it is reached from Start or from GetGuidanceImage,
 * so the guide can ask for the first cell's button before Start has run.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 车辆列表（UIOptionItem）
/// </summary>
public class CustonScrollCtrl : BaseController<OptionData>
{
    private bool _inited;

    private void Start()
    {
        InitItems();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBallScrollItem", UpdataBallScrollItem);
    }

    /// <summary>
    /// 第一次填充：每个车辆的多语言ID和图片写回数据表
    /// </summary>
    private void InitItems()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;
        string texPath = EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup);
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            OptionData item = GameDataUtils._ballOptionData[i];
            // _indexID is zero-based: index 0 gets the label "Vehicle1" and the sprite "Car1".
            item._mlebel = "Vehicle" + (item._indexID + 1);
            item._msprite = PPTextureManage.getInstance().LoadAtlasSprite(texPath, "Car" + (item._indexID + 1));
            // The changed row is stored back into the shared list, so every later Fill shows the
            // label and sprite.
            GameDataUtils._ballOptionData[i] = item;
        }
        Fill<UIOptionItem>(GameDataUtils._ballOptionData);
    }

    private void UpdataBallScrollItem(string str, CEventObj cobj)
    {
        // Refresh events that arrive before the first fill are ignored, since InitItems will fill
        // the list anyway.
        if (!_inited)
        {
            return;
        }
        Fill<UIOptionItem>(GameDataUtils._ballOptionData);
    }

    /// <summary>
    /// 新手引导：第一个车辆的购买按钮
    /// </summary>
    public Image GetGuidanceImage()
    {
        InitItems();
        // InitItems guarantees the cells exist; the first cell is cast to UIOptionItem because
        // Fill<UIOptionItem> created it.
        return ((UIOptionItem)_cells[0]).ButtonImage;
    }
}
