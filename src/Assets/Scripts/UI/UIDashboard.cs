/*
 * Shows the dashboard buff (slot 2 of the buff list): a needle angle for its level, the
 * multiplier, and the remaining time. The ad button is enabled only while a video ad is available.
 * The ad callback adds a CashX2 buff and redraws the panel.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收益仪表盘：看视频获得 CashX2 收益加成，每看一次档位（指针）升一级
/// </summary>
public class UIDashboard : BaseView
{
    private Transform _needle;
    private Text _multipleText;
    private Text _timeText;
    private Button _adsBtn;
    private Text _adsText;
    private Button _closeBtn;
    //each buffLevel need to turn how many angle
    private float[] needleAngleArrays = new float[] { 78f, 42.5f, 0, -42.5f, -78f };

    private void Awake()
    {
        _needle = transform.Find("Panel_Dashboard/NeedleParent");
        _multipleText = transform.Find("Panel_Dashboard/Multiple").GetComponent<Text>();
        _timeText = transform.Find("Panel_Dashboard/Time").GetComponent<Text>();
        _adsBtn = transform.Find("Panel_Dashboard/Button_ADS").GetComponent<Button>();
        _adsText = _adsBtn.transform.Find("Text").GetComponent<Text>();
        _closeBtn = transform.Find("Panel_Dashboard/Button_Close").GetComponent<Button>();
        _adsBtn.onClick.AddListener(OnAdsBtn);
        _closeBtn.onClick.AddListener(OnCloseBtn);
    }

    public void InitNeedleState()
    {
        BaseBuff buff = GameDataUtils._AllBuffsList[2];
        int level = buff.mlevel;
        // Levels beyond the table clamp to the last entry, so level 7 points at -78 degrees and
        // reads _dashboardData[4].
        if (level > needleAngleArrays.Length - 1)
        {
            level = needleAngleArrays.Length - 1;
        }
        _needle.localRotation = Quaternion.Euler(new Vector3(0, 0, needleAngleArrays[level]));
        //下一次看视频得到的倍数
        DashboardData next = GameDataUtils._dashboardData[level];
        // While the buff runs, its current multiplier is shown; otherwise the panel shows the
        // multiple for the current level's entry, truncated to an int.
        _multipleText.text = GameDataUtils.GetUnitLanguageStr("PRICE") + "x" + (buff.duration > 0 ? buff.Multi : (int)next.Multiple);
        _adsText.text = GameDataUtils.GetUnitLanguageStr("Free");
        UpdateState();
    }

    private void Update()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        // The time text appears only while the buff has duration left.
        _timeText.text = GameDataUtils._AllBuffsList[2].duration > 0 ? GameController._instance._mapRoot.timeTextBuffADS : string.Empty;
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            _adsBtn.interactable = true;
            _adsBtn.image.material = null;
        }
        else if (_adsBtn.interactable)
        {
            // Greying happens only when the button switches off, so it is not reapplied every
            // frame; clearing the material in the branch above undoes it.
            _adsBtn.interactable = false;
            ImageGrey.OnImageGrey(_adsBtn.image);
        }
    }

    private void OnAdsBtn()
    {
        SDKSupervisorDemo._ins.ShowADS(2, 11, () =>
        {
            GameController._instance._mapRoot.AddDefineBuff("CashX2");
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem");
            InitNeedleState();
        });
    }

    private void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
