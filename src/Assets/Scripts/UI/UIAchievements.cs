/*
 * Drives the achievements panel. Awake caches the labels, the scroll controller and the close
 * button. OnShow localizes the labels and starts a check that repeats every 2 seconds. Closing
 * plays the button animation, closes the panel after 0.25 seconds and cancels the repeating check
 * by its "LoopCheckAds" key.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievements : BaseView
{
    private Button closeBtn;
    private Animation closeBtnAnim;
    private Text _closeTex;
    private Text _lebel;
    private AchivementsCustonScrollCtrl achivementsCustonScrollCtrl;
    private bool isclose;
    private void Awake()
    {
        _lebel = transform.Find("Panel/Text").GetComponent<Text>();
        _closeTex = transform.Find("Panel/Button_Close/Image/Text").GetComponent<Text>();
        achivementsCustonScrollCtrl = transform.Find("Scroll View").GetComponent<AchivementsCustonScrollCtrl>();
        closeBtn = transform.Find("Panel/Button_Close/Image").GetComponent<Button>();
        closeBtnAnim = closeBtn.GetComponent<Animation>();
        closeBtn.onClick.AddListener(OnCloseBtn);
    }
    private void OnCloseBtn()
    {
        // Blocks further clicks during the 0.25-second delay; the scheduled callback clears the
        // flag once the panel has closed.
        if (isclose)
        {
            return;
        }
        closeBtnAnim.Play();
        isclose = true;
        // KPI
        SDKSupervisorDemo.GADesignEvent("Achieve_Click_Close");
        // KPI END
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            PanelManager.instance.CloseCurrentPanel();
            isclose = false;
        }, 0.25f, string.Empty);

        GameController._instance.mLogicScheduler.UnSchedule("LoopCheckAds");
    }

    public void OnShow()
    {
        // KPI
        SDKSupervisorDemo.GADesignEvent("Achieve_Appear");
        // KPI END
        _lebel.text = GameDataUtils.GetUnitLanguageStr("Achievements");
        _closeTex.text = GameDataUtils.GetUnitLanguageStr("Close");
        LoopCheckAds();
    }

    private void LoopCheckAds()
    {
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
        }
        // Reschedules itself under the fixed key whether or not an ad was ready, so the loop runs
        // until OnCloseBtn unschedules that key.
        GameController._instance.mLogicScheduler.Schedule(LoopCheckAds, 2f, "LoopCheckAds");
    }
}
