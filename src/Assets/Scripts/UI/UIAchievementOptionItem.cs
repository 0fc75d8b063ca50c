/*
 * Fills one achievement row from its option data and handles the gather button. Progress reads the
 * live counters in GameDataUtils._achievementBuriedPoint. Level and reward come from
 * _currentAchievementsDatas, found by the row's string id, with the per-step tables in
 * _worldAchievementsDatas. Gathering updates the level entry and the option entry at the same
 * index, so both lists must share one order. After a gather, events redraw the gem text and the
 * whole list.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就列表的单元格：名称、进度、奖励钻石，达成后可领取并进入下一级
/// </summary>
public class UIAchievementOptionItem : BaseCell<AchievementOptionData>
{
    private Text _lebel;
    private Text _progress;
    private Text _reward;
    private Button _gatherBtn;
    private Text _gatherText;
    private AchievementOptionData _CurrentItem;

    protected override void Awake()
    {
        base.Awake();
        _lebel = transform.Find("Lebel").GetComponent<Text>();
        _progress = transform.Find("Progress").GetComponent<Text>();
        _reward = transform.Find("Reward/Text").GetComponent<Text>();
        _gatherBtn = transform.Find("Button_Gather").GetComponent<Button>();
        _gatherText = _gatherBtn.transform.Find("Text").GetComponent<Text>();
        _gatherBtn.onClick.AddListener(OnGatherBtn);
    }

    public override void UpdateContent(AchievementOptionData item)
    {
        _CurrentItem = item;
        string name;
        if (GameDataUtils._languageInfor == null || GameDataUtils._languageInfor.Achievements == null
            || !GameDataUtils._languageInfor.Achievements.TryGetValue(item._StrID, out name))
        {
            name = item._StrID;
        }
        _lebel.text = name;
        _reward.text = "x" + item._reworldNum;
        if (IsFinished())
        {
            _progress.text = GameDataUtils.GetUnitLanguageStr("Done!");
            _gatherBtn.gameObject.SetActive(false);
            return;
        }
        // The target is stored as a base-10 string.
        BigInteger target = new BigInteger(item._targetNum, 10);
        if (item._StrID.Equals("LifeTimeCash"))
        {
            //累计收益的目标以千为单位
            _progress.text = "$" + GameDataUtils.getUnitOnePointString(CurrentValue(item._StrID), 1) + "/$" + GameDataUtils.getUnitOnePointString(target * 1000, 1);
        }
        else
        {
            // Values under 1000 show in full, and larger ones use the one-decimal unit format; a
            // non-empty unit is appended after a space.
            _progress.text = NumString(CurrentValue(item._StrID)) + "/" + NumString(target) + (string.IsNullOrEmpty(item._unitStr) ? string.Empty : " " + item._unitStr);
        }
        _gatherBtn.gameObject.SetActive(item.canGather);
        _gatherText.text = GameDataUtils.GetUnitLanguageStr("Gather");
    }

    /// <summary>
    /// 成就当前埋点数值
    /// </summary>
    private BigInteger CurrentValue(string strID)
    {
        switch (strID)
        {
            case "Curshed":
                return GameDataUtils._achievementBuriedPoint._CurshedNum;
            case "TapAndBreak":
                return GameDataUtils._achievementBuriedPoint._TapAndBreak;
            case "GatherIncome":
                return GameDataUtils._achievementBuriedPoint._GatherIncome;
            case "LifeTimeCash":
                return GameDataUtils._achievementBuriedPoint._LifeTimeCash;
            case "TimeInApp":
                return GameDataUtils._achievementBuriedPoint._TimeInApp;
            case "BoostTime":
                return GameDataUtils._achievementBuriedPoint._BoostTime;
        }
        // Unknown ids count as 0 progress.
        return 0;
    }

    private string NumString(BigInteger value)
    {
        if (value < 1000)
        {
            return value.ToString();
        }
        return GameDataUtils.getUnitOnePointString(value, 1);
    }

    private int IndexOfCurrent()
    {
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            if (GameDataUtils._currentAchievementsDatas[i]._StrID.Equals(_CurrentItem._StrID))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 最后一级的奖励也领取过了
    /// </summary>
    private bool IsFinished()
    {
        int index = IndexOfCurrent();
        // The row is done once the level reaches the number of reward steps, so with three rewards
        // level 3 is finished. A row whose id is not found is never finished.
        return index >= 0 && GameDataUtils._currentAchievementsDatas[index]._mLevel >= GameDataUtils._worldAchievementsDatas[_CurrentItem._StrID].ReworldNum.Length;
    }

    /// <summary>
    /// 领取奖励：加钻石，成就升到下一级
    /// </summary>
    private void OnGatherBtn()
    {
        int index = IndexOfCurrent();
        // The same index also addresses _achievementsData; the row must be gatherable and not
        // finished.
        if (index < 0 || !GameDataUtils._achievementsData[index].canGather || IsFinished())
        {
            return;
        }
        WorldAchievementsData info = GameDataUtils._worldAchievementsDatas[_CurrentItem._StrID];
        CurrentAchievementData curr = GameDataUtils._currentAchievementsDatas[index];
        AchievementOptionData option = GameDataUtils._achievementsData[index];
        GameDataUtils._currentDiamond += curr._reworldNum;
        // The reward just granted belongs to the old level. The next step's reward and target are
        // loaded only if that step exists, so after the last step the old values stay.
        curr._mLevel += 1;
        if (curr._mLevel < info.ReworldNum.Length)
        {
            curr._reworldNum = info.ReworldNum[curr._mLevel];
            curr._targetNum = new BigInteger(info.TargetNum[curr._mLevel], 10);
        }
        option._reworldNum = curr._reworldNum;
        option._targetNum = curr._targetNum.ToString();
        option.canGather = false;
        // With three steps, reaching level 2 marks MAX. Gathering there moves the row to level 3,
        // which IsFinished treats as done.
        option.isMAX = curr._mLevel >= info.ReworldNum.Length - 1;
        // Both updated entries are written back into their lists.
        GameDataUtils._currentAchievementsDatas[index] = curr;
        GameDataUtils._achievementsData[index] = option;

        GameController._instance._mapRoot.CheckAchievementState();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem");
    }
}
