/*
 * Plain data holders shared by the UI and game logic. They cover per-row list data, buff slots,
 * the current vehicle, part and achievement state, configuration rows, localized text tables and
 * tuning values. The five structs are copied on assignment, so changing a field on one read from a
 * list changes only that copy. The classes are shared by reference. None of the types has any
 * behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 列表中每一项的数据（车辆、升级、加速、商店、设置） </summary>
public struct OptionData
{
    public int _indexID;
    public string _mStrID;
    public string _mlebel;
    public string _mScnedLabel;
    public string _mButtonText;
    public string _munitStr;
    /// <summary>
    /// These are BigInteger so the amounts are not limited to the range of long.
    /// </summary>
    public BigInteger _mlebelPrice;
    public BigInteger _mlebelBtntext;
    public float _mlebelData;
    public float _mPartData;
    public int _mPromotionLevel;
    public Sprite _msprite;
    public bool isLock;
    public bool isNeedGery;
    public bool IsUpgrades;
    public bool isMAX;
    public bool isVedioState;
}

/// <summary> 时间buff：[0] 4Multi/8Multi，[1] Boost，[2] CashX2，[3] 随机特殊buff </summary>
public struct BaseBuff
{
    public string StrID;
    public int Multi;
    public long duration;
    public bool isPermanent;
    public int mlevel;
}

/// <summary> 当前车辆的价格、产出与贴图 </summary>
public struct CurrentBallData
{
    public int _indexID;
    public BigInteger CostBase;
    public BigInteger WorthBase;
    public Sprite _mspriteBig;
    public Sprite _msprite0;
    public Sprite _msprite1;
    public Sprite _msprite2;
    public Sprite _mspriteSmall;
}

/// <summary> 当前升级部件的数据 </summary>
public struct CurrentPartData
{
    public int _indexID;
    public string _StrID;
    public BigInteger CostBase;
    public float _mlebelData;
    public float _mPartData;
}

/// <summary> 成就列表中每一项的数据 </summary>
public struct AchievementOptionData
{
    public string _StrID;
    public int _reworldNum;
    /// <summary>
    /// This is text, while CurrentAchievementData holds its target as BigInteger;
    /// GameDataUtils.GetBigIntegerInString turns such text into a value and treats null or empty as
    /// zero.
    /// </summary>
    public string _targetNum;
    public string _unitStr;
    public bool canGather;
    public bool isMAX;
}

/// <summary> 当前成就的等级与目标 </summary>
public class CurrentAchievementData
{
    public string _StrID;
    public int _mLevel;
    public int _reworldNum;
    public BigInteger _targetNum;
}

/// <summary> 成就配置（每级奖励与目标） </summary>
public class WorldAchievementsData
{
    public int[] ReworldNum;
    public string[] TargetNum;
}

/// <summary> 成就埋点数据 </summary>
public class AchievementBuriedPoint
{
    public BigInteger _CurshedNum;
    public BigInteger _TapAndBreak;
    public BigInteger _GatherIncome;
    public BigInteger _LifeTimeCash;
    public BigInteger _TimeInApp;
    public BigInteger _BoostTime;
}

/// <summary> 车辆与升级部件的配置行（WorldBallData / WorldPartsData） </summary>
public class WorldBallData
{
    public float CostBase;
    public float CostFactor;
    public float WorthBase;
    public float WorthFactor;
    public int index0;
    public int index1;
    public string Name;
    public float DataMax;
    public float DataMin;
    public int LvMax;
    public float Inter;
    public float TextData;
    public float TextInter;
    public string UnitStr;
}

/// <summary> 仪表盘档位 </summary>
public class DashboardData
{
    public float Multiple;
    public int Duration;
}

/// <summary> 每日礼包 </summary>
public class GiftsData
{
    public int unlock;
    /// <summary>
    /// Created with the instance, so items can be added straight away without a null check.
    /// </summary>
    public List<GiftsItemsData> items = new List<GiftsItemsData>();
}

public class GiftsItemsData
{
    public int GemNumb;
    public int FastCash;
    public int Boost;
    public string ShowPrices;
    public string Prices;
}

/// <summary> 当前语言的文本 </summary>
public class LanguageInfor
{
    /// <summary>
    /// Every table is created empty, so a lookup in text that has not been loaded finds no key
    /// rather than hitting null.
    /// </summary>
    public Dictionary<string, string> VehicleInfor = new Dictionary<string, string>();
    public Dictionary<string, string> Upgrades = new Dictionary<string, string>();
    public Dictionary<string, string> Boosts = new Dictionary<string, string>();
    public Dictionary<string, string> Shop = new Dictionary<string, string>();
    public Dictionary<string, string> Settings = new Dictionary<string, string>();
    public Dictionary<string, string> Achievements = new Dictionary<string, string>();
    public Dictionary<string, string> UnitStr = new Dictionary<string, string>();
}

/// <summary> 埋点配置 </summary>
public class StatisticsData
{
    public string KeyName;
    public string KeyValue;
    public string keyType;
}

/// <summary> 随机事件（幸运球） </summary>
public class RandomContent
{
    public float StartTime;
    public float InterValTime;
    public float FadeTime;
    public float GemCount;
    public float MultiTime_4;
    public float MultiTime_8;
    public float FreeMoneyTime;
    public float FreeMoneyMulti;
    public float FreeMoneyMulti1;
    /// <summary>
    /// Created empty with the instance, so weights can be added without a null check.
    /// </summary>
    public Dictionary<string, float> AllWeight = new Dictionary<string, float>();
}

/// <summary> 特殊随机事件（特殊buff） </summary>
public class RandomContentSp
{
    public float StartTime;
    public float InterValTime;
    public float StartTimeMult;
    public float SpOutPutTime;
    public float LubricantTime;
    public float FirepowerTime;
    public float RareMetalsTime;
    public float SpOutPutData;
    public float BombAppear;
    public float BombTime;
    /// <summary>
    /// Like RandomContent, the weight table starts empty rather than null.
    /// </summary>
    public Dictionary<string, float> AllWeight = new Dictionary<string, float>();
}

/// <summary> 随机事件的文本 </summary>
public class RandomContentText
{
    public string StrID;
    public string Lebel;
    public string LebelText;
    public string Button1;
    public string Button2;
}

/// <summary> 点击加速配置 </summary>
#pragma warning disable CS8981
public class accelerate
{
    public int _MaxClick;
    public float _PressLimitMultiple;
    public float _CrushLimitMultiple;
    public float _ReduceTime;
    public float _MaxKeepTime;
}
#pragma warning restore CS8981
