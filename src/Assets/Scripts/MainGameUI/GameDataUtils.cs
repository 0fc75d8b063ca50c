/*
 * Global static game state plus number helpers. The fields hold player progress, loaded
 * configuration, list data and settings that other code reads and writes directly, with no locking
 * or change notification. The helpers scale BigInteger amounts by powers of 1000. getBigInteger
 * expands milli-units, getBigIntegerIndex picks the thousand-group for a value, and UnitString
 * cuts the value to that group and appends the label from companyUnitLst, so formatting depends on
 * that list having been filled.
 */
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// 游戏的全局数据与大数工具
/// 大数规则：价格等以“千分之一”记录，getBigInteger(milli, unit) = milli * 1000^unit / 1000；
/// 单位索引 = (位数 - 1) / 3，单位文本来自 companyUnitLst（BigIntergaeIndex 表）
/// </summary>
public static class GameDataUtils
{
    // ---------------- 用户数据 ----------------
    public static BigInteger _currentMoney;
    public static BigInteger _collectMoney;
    public static BigInteger _currentExp;
    public static BigInteger _currentLevelMaxExp;
    public static int _currentLevel = 1;
    public static int unitlength;
    public static float _currentDiamond;
    public static long FastCashCD;
    public static long timeD_value;
    public static int CountTimeToColdDownTime;
    public static int randomFreetime;
    public static int giftID;
    public static bool hasGoneGift;
    public static string giftDateTime = string.Empty;
    public static bool removeAds;
    public static bool SpecitalBuy;
    public static bool IsinGuidance = false;
    public static bool isHasGuidedScore;
    public static bool isShowGuidedScore;
    public static int isGuidedScoreClose;
    public static bool isShowStop;
    public static bool isInOfflinePanel;
    public static AchievementBuriedPoint _achievementBuriedPoint = new AchievementBuriedPoint();

    // ---------------- 配置与列表 ----------------
    public static string CurrentLanguage = "EN";
    public static LanguageInfor _languageInfor = new LanguageInfor();
    /// <summary>
    /// One label per thousand-group index; index 0 covers values below 1000.
    /// </summary>
    public static List<string> companyUnitLst = new List<string>();
    public static Dictionary<string, StatisticsData> statisticsDatas = new Dictionary<string, StatisticsData>();
    public static JsonArray LevelArray;

    public static List<WorldBallData> _worldBallDatas = new List<WorldBallData>();
    public static List<WorldBallData> _worldPartsDatas = new List<WorldBallData>();
    public static List<OptionData> _ballOptionData = new List<OptionData>();
    public static List<CurrentBallData> _currentBallDatas = new List<CurrentBallData>();
    public static List<OptionData> _PartsOptionData = new List<OptionData>();
    public static List<CurrentPartData> _currentPartDatas = new List<CurrentPartData>();
    public static OptionData teenthClipPosData;
    public static OptionData NormalBallColliderData;

    public static List<OptionData> _SettingsOptionData = new List<OptionData>();
    public static List<OptionData> _ShopOptionData = new List<OptionData>();
    public static List<OptionData> _BoostOptionData = new List<OptionData>();
    public static List<DashboardData> _dashboardData = new List<DashboardData>();
    public static accelerate _accelerate = new accelerate();

    public static RandomContent _randomContent = new RandomContent();
    public static List<RandomContentText> _randomContentText = new List<RandomContentText>();
    public static RandomContentSp _randomContentSP = new RandomContentSp();
    public static List<RandomContentText> _randomContentTextSP = new List<RandomContentText>();

    /// <summary>
    /// Four fixed slots; until assigned, each BaseBuff entry has a null StrID and zero fields.
    /// </summary>
    public static BaseBuff[] _AllBuffsList = new BaseBuff[4];

    public static Dictionary<string, WorldAchievementsData> _worldAchievementsDatas = new Dictionary<string, WorldAchievementsData>();
    public static List<CurrentAchievementData> _currentAchievementsDatas = new List<CurrentAchievementData>();
    public static List<AchievementOptionData> _achievementsData = new List<AchievementOptionData>();

    public static GiftsData mineGiftData = new GiftsData();

    // ---------------- 世界运行参数 ----------------
    public static float LoopCreateBallTime = 3f;
    public static float GravityFoce = 1f;
    public static float normalBallRadio;

    // ---------------- 链接 ----------------
    public static string _EvaluateUrl = "https://play.google.com/store/apps/details?id=com.cyvabex.newvehicle";
    public static string _FaceBookUrl = "https://www.facebook.com/cyvabex.newvehicle";

    private static readonly System.Numerics.BigInteger Thousand = 1000;

    /// <summary> milli * 1000^unit / 1000 </summary>
    public static BigInteger getBigInteger(int milli, int unit)
    {
        // Example: getBigInteger(1500, 2) = 1500 * 1000000 / 1000 = 1500000; the division
        // truncates, so getBigInteger(999, 0) is 0.
        return new BigInteger(milli * System.Numerics.BigInteger.Pow(Thousand, unit) / Thousand);
    }

    /// <summary> a * milliFactor / 1000（1350 即 x1.35） </summary>
    public static BigInteger MultiplyBigInteger(BigInteger a, BigInteger milliFactor)
    {
        // Example: a = 200 with a factor of 1350 gives 200 * 1350 / 1000 = 270; the remainder is
        // dropped and negative results truncate toward zero.
        return new BigInteger(a.Value * milliFactor.Value / Thousand);
    }

    public static BigInteger MultiplyBigInteger(BigInteger a, int milliFactor)
    {
        return MultiplyBigInteger(a, new BigInteger(milliFactor));
    }

    /// <summary> 单位索引：(位数 - 1) / 3 </summary>
    public static int getBigIntegerIndex(BigInteger v)
    {
        string digits = System.Numerics.BigInteger.Abs(v.Value).ToString();
        // Example: 1234567 has 7 digits, so the index is 2; values from 0 to 999 give 0, and the
        // sign is ignored.
        return (digits.Length - 1) / 3;
    }

    /// <summary> 按单位缩小并保留三位：v * 1000 / 1000^unit（用于同一单位下的比例） </summary>
    public static long getIntByUnit(BigInteger v, int unit)
    {
        // Example: 1234567 at unit 2 gives 1234567 * 1000 / 1000000 = 1234; the cast to long
        // throws OverflowException if the result is out of long range.
        return (long)(v.Value * Thousand / System.Numerics.BigInteger.Pow(Thousand, unit));
    }

    public static BigInteger GetBigIntegerInString(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return new BigInteger(0);
        }
        return new BigInteger(s, 10);
    }

    /// <summary> 按单位显示："200.0K"（小数位数为 decimals，截断不进位） </summary>
    public static string getUnitOnePointString(BigInteger v, int decimals = 1)
    {
        return UnitString(v, decimals, string.Empty);
    }

    /// <summary> 同 getUnitOnePointString，单位前加空格："200.00 K" </summary>
    public static string getUnitSpaceString(BigInteger v, int decimals)
    {
        return UnitString(v, decimals, " ");
    }

    private static string UnitString(BigInteger v, int decimals, string space)
    {
        System.Numerics.BigInteger abs = System.Numerics.BigInteger.Abs(v.Value);
        int index = getBigIntegerIndex(v);
        // The index is capped at the last label, so values past the largest unit show as a large
        // number in that unit; with no labels the value is shown unscaled.
        if (companyUnitLst.Count > 0 && index > companyUnitLst.Count - 1)
        {
            index = companyUnitLst.Count - 1;
        }
        if (companyUnitLst.Count == 0)
        {
            index = 0;
        }
        if (decimals < 0)
        {
            decimals = 0;
        }
        System.Numerics.BigInteger pow10 = System.Numerics.BigInteger.Pow(10, decimals);
        // Example: 200000 with decimals 1 and index 1 gives scaled = 200000 * 10 / 1000 = 2000,
        // which is integer part 200 and fraction 0, so the text is "200.0".
        System.Numerics.BigInteger scaled = abs * pow10 / System.Numerics.BigInteger.Pow(Thousand, index);
        string text = (scaled / pow10).ToString();
        if (decimals > 0)
        {
            // The fraction is padded on the left, so scaled 12003 with decimals 2 gives "120.03".
            text += "." + (scaled % pow10).ToString().PadLeft(decimals, '0');
        }
        // The sign is added after working on the absolute value, so negative values also truncate
        // toward zero.
        if (v.Value.Sign < 0)
        {
            text = "-" + text;
        }
        // A null or empty label returns only the number, without the spacer.
        string unit = companyUnitLst.Count > 0 ? companyUnitLst[index] : string.Empty;
        if (string.IsNullOrEmpty(unit))
        {
            return text;
        }
        return text + space + unit;
    }

    /// <summary> 当前语言 unti 表中的文本，没有则返回 id </summary>
    public static string GetUnitLanguageStr(string id)
    {
        // Returns the id itself when it is null or not in the current language's table, so a
        // missing entry shows its key.
        if (id != null && _languageInfor != null && _languageInfor.UnitStr != null && _languageInfor.UnitStr.ContainsKey(id))
        {
            return _languageInfor.UnitStr[id];
        }
        return id;
    }
}
