/*
 * Places the guidance cutout over a target image. When the mask button is clicked, it passes the
 * tap to that target and then runs the stored callback once.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 新手引导遮罩（UIGuidanceMask）：只有圆孔下的目标可以点击；点击遮罩时把点击交给目标，再回调 hasClick
/// </summary>
public class CircleGuidanceController : BaseView
{
    public Callback hasClick;
    private Image _target;
    private RectTransform _circle;
    private Button _maskBtn;

    private void Awake()
    {
        _circle = transform.Find("Circle").GetComponent<RectTransform>();
        _maskBtn = GetComponent<Button>();
        _maskBtn.onClick.AddListener(OnMaskClick);
    }

    /// <summary>
    /// 圆孔对准目标
    /// </summary>
    public void InitTargetSize(Image target)
    {
        _target = target;
        if (target == null)
        {
            return;
        }
        _circle.position = target.transform.position;
        _circle.sizeDelta = target.rectTransform.sizeDelta;
    }

    private void OnMaskClick()
    {
        // Without a target the click is ignored and hasClick is kept for later.
        if (_target == null)
        {
            return;
        }
        //先取出回调：点击目标时可能再次打开引导并设置新的 hasClick
        Callback click = hasClick;
        hasClick = null;
        EventSystem.Tap(_target.gameObject);
        if (click != null)
        {
            click();
        }
    }
}
