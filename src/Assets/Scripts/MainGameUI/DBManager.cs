/*
 * Loads the game's config tables from JSON text assets under Resources and the player's saved
 * progress from PlayerPrefs, and puts both into the shared static fields of GameDataUtils.
 * StartLoading runs the loaders in a fixed order, because later steps read what earlier ones
 * stored: the language code comes before the string tables, the ball and part configs before the
 * player lists seeded from them, and the achievement unit strings before achievement progress. A
 * saved section is parsed when its key holds text; otherwise it is seeded from config defaults and
 * written back. SaveData writes the same sections again unless guidance is active.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;
using System.Globalization;
public class DBManager : MonoBehaviour
{
    // 贴图管理
    private CommonWorkFlow.PPTextureManage pTextureManage;
    /// <summary>
    /// Maps each of the six achievement category IDs to its unit string from the OtherItem config.
    /// LoadOtherUIOptions fills it and loadAchievementsData reads it, so the achievement loader has
    /// to run second.
    /// </summary>
    private Dictionary<string, string> AchievementsUnitStr = new Dictionary<string, string>();

    /// <summary>
    /// Runs every loader once. The order matters: language before strings; LoadBallData before
    /// LoadLevelData, which seeds from its rows; LoadLevelData before the sprite loader, which
    /// walks the list it builds; LoadPartsData before LoadPartsUserdData; LoadOtherUIOptions before
    /// loadAchievementsData; LoadUserData before the buff and achievement loaders, whose first-run
    /// writes depend on the guidance flag it sets. A second call on the same instance fails,
    /// because LoadOtherUIOptions adds to AchievementsUnitStr with Dictionary.Add, which throws on
    /// duplicate keys.
    /// </summary>
    public void StartLoading()
    {
        pTextureManage = CommonWorkFlow.PPTextureManage.getInstance();

        ChooseLanguageFirst();

        LoadlanguageInfor();

        LoadBigIntIndex();
        LoadBallData();
        LoadLevelData();

        LoadWorldBallsSprites();

        LoadPartsData();
        LoadPartsUserdData();

        LoadOtherUIOptions();

        LoadUserData();

        LoadRandomEvent();
        LoadRandomEventSp();

        loadTimeBuffs();

        loadAchievementsData();
        loadStatisticsData();
        loadGiftsData();
    }


    /// <summary>
    /// Loads a TextAsset by its Resources-relative path, given without the file extension, and
    /// parses the whole text as one JSON object. The object-rooted config files (Language,
    /// OtherItem, RandomEvent, RandomEventSp, AchievementTarget, GiftListData) are read through
    /// here.
    /// </summary>
    public static JsonObject DeserializeObjectJsonObject(string Path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(Path);
        if (textAsset.text == null)
        {
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(textAsset.text);
    }

    /// <summary>
    /// Same as DeserializeObjectJsonObject but for files whose root is a JSON array: ball, part,
    /// big-number index and statistics tables.
    /// </summary>
    public static JsonArray DeserializeObjectJsonArray(string Path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(Path);
        if (textAsset.text == null)
        {
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(textAsset.text);
    }

    /// <summary>
    /// Returns the JSON array saved under keyword, or null when the key is absent or holds an empty
    /// string. Callers treat null as a first run and seed defaults, so clearing a key with an empty
    /// string resets that section on the next load.
    /// </summary>
    private JsonArray isOldUser(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(keyword));
        }
        return null;
    }

    /// <summary>
    /// Object-rooted twin of isOldUser, used only for the UserData key.
    /// </summary>
    private JsonObject isOldUserJobj(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(keyword));
        }
        return null;
    }

    /// <summary>
    /// Writes a PlayerPrefs string unless GameDataUtils.IsinGuidance is set, in which case the
    /// write is silently dropped. Every saver and most first-run seed writes go through here.
    /// LoadUserData's first-run branch and LoadlanguageInfor call PlayerPrefs.SetString directly,
    /// so they are persisted even during guidance.
    /// </summary>
    private void PlayerPrefsCustom(string key, string value)
    {
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        PlayerPrefs.SetString(key, value);
    }

    /// <summary> 自动切换首选语言 </summary>
    private void ChooseLanguageFirst()
    {
        // A language code saved by an earlier LoadlanguageInfor takes priority over the device
        // language, so a player's chosen language survives restarts.
        string temLanguage = PlayerPrefs.GetString("mLanguage");

        if (!temLanguage.Equals(string.Empty) && !temLanguage.Equals(null))
        {
            GameDataUtils.CurrentLanguage = temLanguage;
        }
        else
        {
            ChooseLanguageFirst(Application.systemLanguage);
        }
    }

    /// <summary>
    /// Maps a Unity system language to the two- or three-letter code used as the column name in the
    /// Language config. Anything unlisted keeps the "EN" default; for example, Spanish gives "EN"
    /// and Korean gives "KR". Only CurrentLanguage is changed here. The string dictionaries are
    /// built from that code inside LoadlanguageInfor, so a caller switching language at runtime
    /// must call LoadlanguageInfor afterwards.
    /// </summary>
    public void ChooseLanguageFirst(SystemLanguage _lang)
    {
        string temCurrentLanguage = "EN";

        switch (_lang)
        {
            // All three Chinese variants share one "CN" column, so simplified and traditional text
            // cannot differ in the config.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                temCurrentLanguage = "CN";
                break;
            case SystemLanguage.English:
                temCurrentLanguage = "EN";
                break;
            case SystemLanguage.Japanese:
                temCurrentLanguage = "JP";
                break;
            case SystemLanguage.German:
                temCurrentLanguage = "DE";
                break;
            case SystemLanguage.Korean:
                temCurrentLanguage = "KR";
                break;
            case SystemLanguage.French:
                temCurrentLanguage = "FR";
                break;
            case SystemLanguage.Dutch:
                 temCurrentLanguage = "NED";
                break;
            case SystemLanguage.Arabic:
                temCurrentLanguage = "AR";
                break;
            case SystemLanguage.Russian:
                temCurrentLanguage = "RU";
                break;
            default:
                break;
        }
        GameDataUtils.CurrentLanguage = temCurrentLanguage;
    }

    /// <summary>
    /// 加载多语言信息
    /// </summary>
    public void LoadlanguageInfor()
    {
        // The Language config is one object holding a named array for each UI area. Every row
        // carries an ID plus one column per language code, and the "unti" array feeds UnitStr.
        JsonObject _obj = DeserializeObjectJsonObject("Configs/Language");
        LanguageInfor _inforData;
        _inforData = new LanguageInfor();
        JsonArray VehicleArray = _obj.GetJsonArray("Vehicle");
        JsonArray UpgradesArray = _obj.GetJsonArray("Upgrades");
        JsonArray BoostsArray = _obj.GetJsonArray("Boosts");
        JsonArray ShopArray = _obj.GetJsonArray("Shop");
        JsonArray SettingsArray = _obj.GetJsonArray("Settings");
        JsonArray AchievementsArray = _obj.GetJsonArray("Achievements");
        JsonArray UntiArray = _obj.GetJsonArray("unti");

        // Each area becomes its own ID-to-text dictionary in the current language, so the same ID
        // may appear in two areas with different text.
        _inforData.VehicleInfor = Loadinfor(VehicleArray);
        _inforData.Upgrades = Loadinfor(UpgradesArray);
        _inforData.Boosts= Loadinfor(BoostsArray);
        _inforData.Shop = Loadinfor(ShopArray);
        _inforData.Settings = Loadinfor(SettingsArray);
        _inforData.Achievements = Loadinfor(AchievementsArray);
        _inforData.UnitStr = Loadinfor(UntiArray);
        GameDataUtils._languageInfor = _inforData;

        // Saves the code actually in use, so the next ChooseLanguageFirst() takes the stored-value
        // branch instead of re-reading the system language.
        PlayerPrefs.SetString("mLanguage",GameDataUtils.CurrentLanguage);
    }

    /// <summary>
    /// Builds an ID-to-text dictionary by reading, from each row, the column named by
    /// CurrentLanguage. For example, with CurrentLanguage "FR" the row {ID:"Shop", EN:"Shop",
    /// FR:"Boutique"} yields "Shop" → "Boutique". When an ID repeats, the first row wins and the
    /// later one is only logged.
    /// </summary>
    private Dictionary<string, string> Loadinfor(JsonArray jarr)
    {
        Dictionary<string, string> temDataOptions = new Dictionary<string, string>();

        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            if (!temDataOptions.ContainsKey(jobj.GetString("ID")))
            {
                temDataOptions.Add(jobj.GetString("ID"), jobj.GetString(GameDataUtils.CurrentLanguage));
            }
            else
            {
                Debug.LogError("数据表存在相同ID ------- " + jobj.GetString("ID"));
            }
        }

        return temDataOptions;
    }
    /// <summary>
    /// 埋点数据
    /// </summary>
    private void loadStatisticsData()
    {
        // Each row of the StatisticsData array becomes a StatisticsData entry keyed by KeyName in
        // GameDataUtils.statisticsDatas. "Type" is optional and leaves keyType untouched when
        // missing.
        JsonArray jarr = DeserializeObjectJsonArray("Configs/StatisticsData");
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            StatisticsData _data;
            _data = new StatisticsData();
            _data.KeyName = jobj.GetString("KeyName");
            _data.KeyValue = jobj.GetString("KeyValue");
            if (jobj.ContainsKey("Type"))
            {
                _data.keyType = jobj.GetString("Type");
            }
            // A duplicate KeyName keeps the first row and logs an error rather than throwing, so
            // the remaining rows still load.
            if (!GameDataUtils.statisticsDatas.ContainsKey(_data.KeyName))
            {
                GameDataUtils.statisticsDatas.Add(_data.KeyName, _data);
            }
            else
            {
                Debug.LogError("----------------------- 埋点数据错误 存在同名KeyName   " + _data.KeyName + " -------------------------");
            }
        }
    }
    /// <summary>
    /// 加载用户数据
    /// </summary>
    private void LoadUserData()
    {
        // Two paths: a saved UserData object restores progress, with per-key defaults for keys
        // that may be missing; with no save, starting values are set and written immediately.
        JsonObject arr = isOldUserJobj("UserData");
        if (arr != null)
        {
            // Money and experience are stored as decimal strings and rebuilt with radix 10, so
            // values larger than a long survive the save round trip.
            GameDataUtils._currentMoney = new BigInteger(arr.GetString("_currentMoney"), 10);
            GameDataUtils._collectMoney = new BigInteger(arr.GetString("_collectMoney"), 10);

            if (arr.ContainsKey("_currentExp"))
            {
                GameDataUtils._currentExp = new BigInteger(arr.GetString("_currentExp"), 10);
            }
            else
            {
                GameDataUtils._currentExp = new BigInteger("0", 10);
            }
            if (arr.ContainsKey("_currentLevel"))
            {
                GameDataUtils._currentLevel = arr.GetInt("_currentLevel");
            }
            else
            {
                GameDataUtils._currentLevel = 1;
            }
            if (arr.ContainsKey("_currentLevelMaxExp"))
            {
                GameDataUtils._currentLevelMaxExp = new BigInteger(arr.GetString("_currentLevelMaxExp"), 10);
            }
            else
            {
                // 52500 is the same first-level experience cap the first-run branch uses, so a
                // save without this key behaves like level 1's cap.
                GameDataUtils._currentLevelMaxExp = new BigInteger("52500", 10);
            }
            if (arr.ContainsKey("CountTimeToColdDownTime"))
            {
                GameDataUtils.CountTimeToColdDownTime = arr.GetInt("CountTimeToColdDownTime");
            }
            else
            {
                GameDataUtils.CountTimeToColdDownTime = 0;
            }
            if (arr.ContainsKey("randomFreetime"))
            {
                GameDataUtils.randomFreetime = arr.GetInt("randomFreetime");
            }
            else
            {
                GameDataUtils.randomFreetime = 0;
            }

            if (arr.ContainsKey("giftID"))
            {
                GameDataUtils.giftID = arr.GetInt("giftID");
            }
            else
            {
                GameDataUtils.giftID = 0;
            }
            if (arr.ContainsKey("hasGoneGift"))
            {
                GameDataUtils.hasGoneGift= arr.GetBoolean("hasGoneGift");
            }
            else
            {
                GameDataUtils.hasGoneGift = false;
            }
            if (arr.ContainsKey("giftDateTime"))
            {
                GameDataUtils.giftDateTime = arr.GetString("giftDateTime");
            }
            else
            {
                GameDataUtils.giftDateTime = string.Empty;
            }

            // unitlength is derived from the restored experience cap and is not stored, so it is
            // recomputed on every load.
            GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);
            // These keys, and jachievement below, are read without a ContainsKey check, so every
            // saved UserData object must contain them; both the first-run object and SaveUserData
            // write them.
            GameDataUtils._currentDiamond = arr.GetFloat("_currentDiamond");
            GameDataUtils.FastCashCD = arr.GetLong("FastCashCD");

            GameDataUtils.removeAds = arr.GetBoolean("removeAds");
            GameDataUtils.SpecitalBuy = arr.GetBoolean("SpecitalBuy");

            // When the key is missing, IsinGuidance keeps whatever value it already had; it is not
            // reset to false.
            if (arr.ContainsKey("IsinGuidance"))
            {
                GameDataUtils.IsinGuidance = arr.GetBoolean("IsinGuidance");
            }
            if (arr.ContainsKey("isHasGuidedScore"))
            {
                GameDataUtils.isHasGuidedScore = arr.GetBoolean("isHasGuidedScore");
            }
            else
            {
                GameDataUtils.isHasGuidedScore = false;
            }
            if (arr.ContainsKey("isGuidedScoreClose"))
            {
                GameDataUtils.isGuidedScoreClose = arr.GetInt("isGuidedScoreClose");
            }
            else
            {
                GameDataUtils.isGuidedScoreClose = 0;
            }

            // Lifetime achievement counters live in a nested object and, like money, are stored as
            // decimal strings.
            JsonObject jach = arr.GetJsonObject("jachievement");
            GameDataUtils._achievementBuriedPoint._CurshedNum = new BigInteger(jach.GetString("_CurshedNum"), 10);
            GameDataUtils._achievementBuriedPoint._TapAndBreak = new BigInteger(jach.GetString("_TapAndBreak"), 10);
            GameDataUtils._achievementBuriedPoint._GatherIncome = new BigInteger(jach.GetString("_GatherIncome"), 10);
            GameDataUtils._achievementBuriedPoint._LifeTimeCash = new BigInteger(jach.GetString("_LifeTimeCash"), 10);
            GameDataUtils._achievementBuriedPoint._TimeInApp = new BigInteger(jach.GetString("_TimeInApp"), 10);
            GameDataUtils._achievementBuriedPoint._BoostTime = new BigInteger(jach.GetString("_BoostTime"), 10);
        }
        else  //初始化本地数据
        {
            // First run: the player starts at level 1 with 200000 money, zero experience and
            // diamonds, an experience cap of 52500, and guidance switched on.
            arr = new JsonObject();
            GameDataUtils._currentMoney = new BigInteger("200000", 10);
            GameDataUtils._collectMoney = new BigInteger("0", 10);
            GameDataUtils._currentExp = new BigInteger("0", 10);
            GameDataUtils._currentLevel = 1;
            GameDataUtils._currentDiamond = 0;
            // Setting guidance here makes every later PlayerPrefsCustom write skip until guidance
            // is turned off, including the first-run seeds in loadTimeBuffs and
            // loadAchievementsData, which run after this method.
            GameDataUtils.IsinGuidance = true;
            GameDataUtils.isHasGuidedScore = false;
            GameDataUtils.CountTimeToColdDownTime = 0;
            GameDataUtils._currentLevelMaxExp = new BigInteger("52500", 10);
            GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);

            GameDataUtils.randomFreetime = 0;

            arr.Add("_currentMoney", GameDataUtils._currentMoney.ToString());
            arr.Add("_collectMoney", GameDataUtils._collectMoney.ToString());
            arr.Add("_currentExp", GameDataUtils._currentExp.ToString());
            arr.Add("_currentLevel", GameDataUtils._currentLevel);
            arr.Add("_currentLevelMaxExp", GameDataUtils._currentLevelMaxExp.ToString());
            arr.Add("_currentDiamond", GameDataUtils._currentDiamond);
            arr.Add("CountTimeToColdDownTime", GameDataUtils.CountTimeToColdDownTime);
            arr.Add("randomFreetime", GameDataUtils.randomFreetime);
            arr.Add("FastCashCD", GameDataUtils.FastCashCD);

            arr.Add("removeAds", false);
            arr.Add("SpecitalBuy", false);

            arr.Add("IsinGuidance", true);
            arr.Add("isHasGuidedScore", false);
            arr.Add("isGuidedScoreClose", 0);

            GameDataUtils._achievementBuriedPoint._CurshedNum = new BigInteger("0", 10);
            GameDataUtils._achievementBuriedPoint._TapAndBreak = new BigInteger("0", 10);
            GameDataUtils._achievementBuriedPoint._GatherIncome = new BigInteger("0", 10);
            GameDataUtils._achievementBuriedPoint._LifeTimeCash = new BigInteger("0", 10);
            GameDataUtils._achievementBuriedPoint._TimeInApp = new BigInteger("0", 10);
            GameDataUtils._achievementBuriedPoint._BoostTime = new BigInteger("0", 10);

            JsonObject jach = new JsonObject();
            jach.Add("_CurshedNum", GameDataUtils._achievementBuriedPoint._CurshedNum.ToString());
            jach.Add("_TapAndBreak", GameDataUtils._achievementBuriedPoint._TapAndBreak.ToString());
            jach.Add("_GatherIncome", GameDataUtils._achievementBuriedPoint._GatherIncome.ToString());
            jach.Add("_LifeTimeCash", GameDataUtils._achievementBuriedPoint._LifeTimeCash.ToString());
            jach.Add("_TimeInApp", GameDataUtils._achievementBuriedPoint._TimeInApp.ToString());
            jach.Add("_BoostTime", GameDataUtils._achievementBuriedPoint._BoostTime.ToString());
            arr.Add("jachievement", jach);

            // Written with PlayerPrefs.SetString directly rather than PlayerPrefsCustom, so this
            // seed is stored even though IsinGuidance was just set to true.
            PlayerPrefs.SetString("UserData", arr.ToString());
        }
    }
    /// <summary>
    /// 加载球类数据
    /// </summary>
    private void LoadBallData()
    {
        // Each WorldBallData row stores its cost and worth base and factor multiplied by 1000. For
        // example, CostBase "1.5" becomes 1500. Index0 and Index1 are the magnitude indices later
        // passed with the bases to getBigInteger. The invariant culture keeps decimal points
        // parsing the same on every device locale.
        JsonArray arr = DeserializeObjectJsonArray("Configs/WorldBallData");
        for (int i = 0; i < arr.Count; i++)
        {
            WorldBallData _ballData;
            _ballData = new WorldBallData();
            JsonObject jobj = arr[i] as JsonObject;
            _ballData.CostBase = float.Parse(jobj.GetString("CostBase"), CultureInfo.InvariantCulture) * 1000;
            _ballData.CostFactor = float.Parse(jobj.GetString("CostFactor"), CultureInfo.InvariantCulture) * 1000;
            _ballData.WorthBase = float.Parse(jobj.GetString("WorthBase"), CultureInfo.InvariantCulture) * 1000;
            _ballData.WorthFactor = float.Parse(jobj.GetString("WorthFactor"), CultureInfo.InvariantCulture) * 1000;
            _ballData.index0 = int.Parse(jobj.GetString("Index0"));
            _ballData.index1 = int.Parse(jobj.GetString("Index1"));
            GameDataUtils._worldBallDatas.Add(_ballData);
        }
    }

    /// <summary>
    /// 加载大数索引值
    /// </summary>
    private void LoadBigIntIndex()
    {
        // Fills companyUnitLst, in file order, with the unit strings for large numbers; the list
        // index is the position in this array.
        JsonArray arr = DeserializeObjectJsonArray("Configs/BigIntergaeIndex");

        for (int i = 0; i < arr.Count; i++)
        {
            JsonObject jobj = arr[i] as JsonObject;
            GameDataUtils.companyUnitLst.Add(jobj.GetString("company"));
        }
    }

    /// <summary>
    /// 加载球类等级数据
    /// </summary>
    private void LoadLevelData()
    {
        // Loads the per-ball progress list. A saved array is reused as GameDataUtils.LevelArray
        // and also expanded into _ballOptionData and _currentBallDatas, so the two lists share
        // indices and order.
        JsonArray loadArray = isOldUser("LevelData");
        if (loadArray != null)
        {
            GameDataUtils.LevelArray = loadArray;

            JsonArray leveArray = GameDataUtils.LevelArray;
            for (int i = 0; i < leveArray.Count; i++)
            {
                OptionData _optionData;
                _optionData = new OptionData();
                JsonObject jobj = leveArray[i] as JsonObject;
                _optionData._indexID = jobj.GetInt("_indexID");
                // _mlebelPrice holds the ball's worth and _mlebelBtntext its cost; the
                // CurrentBallData built below copies them into WorthBase and CostBase.
                _optionData._mlebelPrice = GameDataUtils.GetBigIntegerInString(jobj.GetString("_mlebelPrice"));
                _optionData._mlebelBtntext = GameDataUtils.GetBigIntegerInString(jobj.GetString("_mlebelBtntext"));
                _optionData._mPromotionLevel = jobj.GetInt("_mPromotionLevel");

                _optionData.isNeedGery = jobj.GetBoolean("isNeedGery");
                _optionData.isLock = jobj.GetBoolean("isLock");
                _optionData.IsUpgrades = jobj.GetBoolean("isUpgrades");

                GameDataUtils._ballOptionData.Add(_optionData);

                CurrentBallData _ballDatas;
                _ballDatas = new CurrentBallData();
                _ballDatas.CostBase = _optionData._mlebelBtntext;
                _ballDatas.WorthBase = _optionData._mlebelPrice;
                _ballDatas._indexID = _optionData._indexID;
                GameDataUtils._currentBallDatas.Add(_ballDatas);
            }
        }
        else
        {
            GameDataUtils.LevelArray = new JsonArray();
            // First run seeds exactly 12 balls from the first 12 WorldBallData rows, so that
            // config must have at least 12 rows and LoadBallData must already have run.
            for (int i = 0; i < 12; i++)
            {
                JsonObject jobj = new JsonObject();
                OptionData _optionData;
                _optionData = new OptionData();
                WorldBallData _ballData = GameDataUtils._worldBallDatas[i];
                // The float bases from LoadBallData are truncated to int before being combined
                // with their magnitude index. For example, a WorthBase of 2500.7 is passed as
                // 2500.
                BigInteger worth = GameDataUtils.getBigInteger((int)_ballData.WorthBase, _ballData.index1);
                BigInteger cost = GameDataUtils.getBigInteger((int)_ballData.CostBase, _ballData.index0);
                _optionData._indexID = i;
                _optionData._mlebelPrice = worth;
                _optionData._mlebelBtntext = cost;
                _optionData._mPromotionLevel = 0;
                _optionData.isNeedGery = false;
                // New balls start locked, with promotion level 0 and no upgrade flag.
                _optionData.isLock = true;
                _optionData.IsUpgrades = false;
                jobj.Add("_indexID", i);
                jobj.Add("_mlebelPrice", worth.ToString());
                jobj.Add("_mlebelBtntext", cost.ToString());
                jobj.Add("_mPromotionLevel", _optionData._mPromotionLevel);
                jobj.Add("isNeedGery", _optionData.isNeedGery);
                jobj.Add("isLock", _optionData.isLock);
                jobj.Add("isUpgrades", _optionData.IsUpgrades);
                GameDataUtils._ballOptionData.Add(_optionData);
                GameDataUtils.LevelArray.Add(jobj);

                CurrentBallData _balldata;
                _balldata = new CurrentBallData();
                _balldata.CostBase = cost;
                _balldata.WorthBase = worth;
                _balldata._indexID = i;
                GameDataUtils._currentBallDatas.Add(_balldata);
            }

            // Routed through PlayerPrefsCustom, so this seed is only stored when guidance is off
            // at this point in StartLoading.
            PlayerPrefsCustom("LevelData", GameDataUtils.LevelArray.ToString());
        }
    }

    /// <summary>
    /// 加载礼包数据
    /// </summary>
    private void loadGiftsData()
    {
        // Reads the gift config: a top-level unlock value plus one entry per gift item. Prices
        // keeps the raw string and ShowPrices the text shown to the player.
        JsonObject _obj = DeserializeObjectJsonObject("Configs/GiftListData");
        GiftsData _giftdata;
        _giftdata = new GiftsData();
        _giftdata.unlock= _obj.GetInt("unlock");
        JsonArray jarr = _obj.GetJsonArray("gifts");
        List<GiftsItemsData> items = new List<GiftsItemsData>();
        for (int i = 0; i < jarr.Count; i++)
        {
            GiftsItemsData _item;
            _item = new GiftsItemsData();
            JsonObject jobj = jarr[i] as JsonObject;
            _item.GemNumb = jobj.GetInt("GemNumb");
            _item.FastCash = jobj.GetInt("FastCash");
            _item.Boost = jobj.GetInt("Boost");
            _item.ShowPrices= jobj.GetString("ShowPrices");
            _item.Prices= jobj.GetString("Prices");
            items.Add(_item);
        }
        _giftdata.items = items;
        GameDataUtils.mineGiftData = _giftdata;
    }
    /// <summary>
    /// 加载升级小球
    /// </summary>
    public void LoadWorldBallsSprites()
    {
        // Attaches sprites to each entry of _currentBallDatas, so LoadLevelData must run first.
        // Entry i uses the atlas names "Car{i+1}", "Car{i+1}_Detail1" to "_Detail3" and
        // "Car{i+1}_Min"; for example, index 0 loads "Car1" and "Car1_Min".
        string sSpritesPath = EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup);

        for (int i = 0; i < GameDataUtils._currentBallDatas.Count; i++)
        {
            CurrentBallData temBallData = GameDataUtils._currentBallDatas[i];
            temBallData._mspriteBig = pTextureManage.LoadAtlasSprite(sSpritesPath, "Car" + (i + 1));
            temBallData._msprite0 = pTextureManage.LoadAtlasSprite(sSpritesPath, "Car" + (i+1) + "_Detail1");
            temBallData._msprite1 = pTextureManage.LoadAtlasSprite(sSpritesPath, "Car" + (i + 1) + "_Detail2");
            temBallData._msprite2 = pTextureManage.LoadAtlasSprite(sSpritesPath, "Car" + (i + 1) + "_Detail3");
            temBallData._mspriteSmall = pTextureManage.LoadAtlasSprite(sSpritesPath, "Car" + (i + 1) + "_Min");
            // Storing the entry back puts the updated value in the list; if CurrentBallData is a
            // value type, the changes made to the local copy would otherwise be lost.
            GameDataUtils._currentBallDatas[i] = temBallData;
        }
    }
    /// <summary>
    /// Shared loader for an upgrade list saved under keyWord. With a save, each stored object is
    /// rebuilt; without one, the first `length` rows of inWorldData seed new entries, which are
    /// saved. Either way every entry is also mirrored into _currentPartDatas through
    /// AddCurrentPartDatas, so the output list and _currentPartDatas line up index by index.
    /// </summary>
    private void LoadData(string keyWord, List<OptionData> outOptionLists, List<WorldBallData> inWorldData, int length)
    {
        JsonArray array = isOldUser(keyWord);

        if (array != null)
        {
            for (int i = 0; i < array.Count; i++)
            {
                OptionData _data;
                _data = new OptionData();
                JsonObject temJO = array[i] as JsonObject;
                _data._indexID = temJO.GetInt("_indexID");
                _data._mStrID = temJO.GetString("_mStrID");
                _data._munitStr = temJO.GetString("_munitStr");
                // _mlebelData and _mPartData are stored as plain floats, while the cost in
                // _mlebelBtntext goes through the big-number string form.
                _data._mlebelData = temJO.GetFloat("_mlebelData");
                _data._mPartData = temJO.GetFloat("_mPartData");
                _data._mlebelBtntext = GameDataUtils.GetBigIntegerInString(temJO.GetString("_mlebelBtntext"));
                _data._mPromotionLevel = temJO.GetInt("_mPromotionLevel");

                _data.isNeedGery = temJO.GetBoolean("isNeedGery");
                _data.isLock = temJO.GetBoolean("isLock");
                _data.IsUpgrades = temJO.GetBoolean("isUpgrades");

                outOptionLists.Add(_data);
                AddCurrentPartDatas(_data);
            }
        }
        else
        {
            JsonArray jarr = new JsonArray();
            for (int i = 0; i < length; i++)
            {
                JsonObject jobj = new JsonObject();
                OptionData _optionData;
                _optionData = new OptionData();
                WorldBallData _ballData = inWorldData[i];
                // A new entry starts at its row's DataMin for _mPartData and TextData for
                // _mlebelData; the cost uses the same truncate-and-index conversion as balls.
                float temDataBase = _ballData.DataMin;
                BigInteger cost = GameDataUtils.getBigInteger((int)_ballData.CostBase, _ballData.index0);

                _optionData._indexID = i;
                _optionData._mStrID = _ballData.Name;
                _optionData._mlebelData = _ballData.TextData;
                _optionData._mPartData = temDataBase;
                _optionData._munitStr = _ballData.UnitStr;
                _optionData._mlebelBtntext = cost;
                _optionData._mPromotionLevel = 0;
                // Seeded parts start unlocked and upgradable, the reverse of the ball defaults in
                // LoadLevelData.
                _optionData.isNeedGery = true;
                _optionData.isLock = false;
                _optionData.IsUpgrades = true;
                jobj.Add("_indexID", i);
                jobj.Add("_mStrID", _optionData._mStrID);
                jobj.Add("_munitStr", _optionData._munitStr);
                jobj.Add("_mPartData", _optionData._mPartData);
                jobj.Add("_mlebelData", _optionData._mlebelData);
                jobj.Add("_mlebelBtntext", _optionData._mlebelBtntext.ToString());
                jobj.Add("_mPromotionLevel", _optionData._mPromotionLevel);

                jobj.Add("isNeedGery", _optionData.isNeedGery);
                jobj.Add("isLock", _optionData.isLock);
                jobj.Add("isUpgrades", _optionData.IsUpgrades);
                outOptionLists.Add(_optionData);
                jarr.Add(jobj);
                AddCurrentPartDatas(_optionData);
            }
            PlayerPrefsCustom(keyWord, jarr.ToString());
        }
    }
    /// <summary>
    /// currtData
    /// </summary>
    private void AddCurrentPartDatas(OptionData _opitonData)
    {
        CurrentPartData _currentPartData;
        _currentPartData = new CurrentPartData();
        _currentPartData._indexID = _opitonData._indexID;
        _currentPartData.CostBase = _opitonData._mlebelBtntext;
        _currentPartData._StrID = _opitonData._mStrID;
        _currentPartData._mlebelData = _opitonData._mlebelData;
        _currentPartData._mPartData = _opitonData._mPartData;
        GameDataUtils._currentPartDatas.Add(_currentPartData);
    }

    private void LoadPartsData()
    {
        // Parts reuse WorldBallData. Costs are scaled by 1000 like balls, but "Index" fills index0
        // and the data, interval, level-cap and unit fields are kept unscaled. Invariant-culture
        // parsing keeps decimal separators locale-independent.
        JsonArray arr = DeserializeObjectJsonArray("Configs/WorldPartsData");
        for (int i = 0; i < arr.Count; i++)
        {
            WorldBallData _ballData;
            _ballData = new WorldBallData();
            JsonObject jobj = arr[i] as JsonObject;
            _ballData.CostBase = float.Parse(jobj.GetString("CostBase"), CultureInfo.InvariantCulture) * 1000;
            _ballData.CostFactor = float.Parse(jobj.GetString("CostFactor"), CultureInfo.InvariantCulture) * 1000;
            _ballData.index0 = int.Parse(jobj.GetString("Index"));
            _ballData.Name = jobj.GetString("Name");
            _ballData.DataMax = float.Parse(jobj.GetString("DataMax"), CultureInfo.InvariantCulture);
            _ballData.DataMin = float.Parse(jobj.GetString("DataMin"), CultureInfo.InvariantCulture);
            _ballData.LvMax = int.Parse(jobj.GetString("LvMax"));
            _ballData.Inter = float.Parse(jobj.GetString("Inter"), CultureInfo.InvariantCulture);
            _ballData.TextData = float.Parse(jobj.GetString("TextData"), CultureInfo.InvariantCulture);
            _ballData.TextInter = float.Parse(jobj.GetString("TextInter"), CultureInfo.InvariantCulture);
            _ballData.UnitStr = jobj.GetString("Unit");
            GameDataUtils._worldPartsDatas.Add(_ballData);
        }
    }
    private void LoadPartsUserdData()
    {
        // Seeds up to 10 part entries on first run, so WorldPartsData must have at least 10 rows.
        LoadData("PartsUserdData", GameDataUtils._PartsOptionData, GameDataUtils._worldPartsDatas, 10);

        // The last two entries of the parts list are held apart in their own fields and removed
        // from _PartsOptionData, so the list the UI iterates holds only the ordinary parts.
        // SavePartsData appends them again before saving, which keeps them last in the stored
        // array and keeps this split stable across loads.
        GameDataUtils.teenthClipPosData = GameDataUtils._PartsOptionData[GameDataUtils._PartsOptionData.Count - 2];
        GameDataUtils.NormalBallColliderData = GameDataUtils._PartsOptionData[GameDataUtils._PartsOptionData.Count - 1];

        GameDataUtils._PartsOptionData.Remove(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.NormalBallColliderData);
    }

    /// <summary>
    /// 设置界面的text数据
    /// </summary>
    private void LoadOtherUIOptions()
    {
        // Loads the accelerate settings, the settings, shop and boost option texts, the dashboard
        // multipliers and the achievement unit strings from one object. Only the four array keys
        // are checked; accelerate and AchievementsUnit are read without a check.
        JsonObject jObj = DeserializeObjectJsonObject("Configs/OtherItem");
        //判断数据表是否缺失
        if (jObj.ContainsKey("Shop")
             && jObj.ContainsKey("Setting")
             && jObj.ContainsKey("Boost")
             && jObj.ContainsKey("Dashboard"))
        {
            JsonArray setArray = jObj.GetJsonArray("Setting");
            JsonArray shopArray = jObj.GetJsonArray("Shop");
            JsonArray boostArray = jObj.GetJsonArray("Boost");
            JsonArray dashArray = jObj.GetJsonArray("Dashboard");
            JsonObject accelerateJson = jObj.GetJsonObject("accelerate");
            JsonObject AchievementsUnit = jObj.GetJsonObject("AchievementsUnit");

            // The five accelerate numbers are stored as strings in the config and parsed with the
            // invariant culture.
            GameDataUtils._accelerate = new accelerate
            {
                _MaxClick = int.Parse(accelerateJson.GetString("MaxClick")),
                _PressLimitMultiple = float.Parse(accelerateJson.GetString("PressLimitMultiple"), CultureInfo.InvariantCulture),
                _CrushLimitMultiple = float.Parse(accelerateJson.GetString("CrushLimitMultiple"), CultureInfo.InvariantCulture),
                _ReduceTime = float.Parse(accelerateJson.GetString("ReduceTime"), CultureInfo.InvariantCulture),
                _MaxKeepTime = float.Parse(accelerateJson.GetString("MaxKeepTime"), CultureInfo.InvariantCulture)
            };

            for (int i = 0; i < setArray.Count; i++)
            {
                OptionData temOption;
                temOption = new OptionData();
                JsonObject jsonObject = setArray[i] as JsonObject;
                temOption._mStrID = jsonObject.GetString("ID");
                temOption._mlebel = jsonObject.GetString("Lebel");
                temOption._mScnedLabel = jsonObject.GetString("LabelScend");
                temOption._mButtonText = jsonObject.GetString("ButtonText");

                GameDataUtils._SettingsOptionData.Add(temOption);
            }

            for (int i = 0; i < shopArray.Count; i++)
            {
                OptionData temOption;
                temOption = new OptionData();
                JsonObject jsonObject = shopArray[i] as JsonObject;
                temOption._mStrID = jsonObject.GetString("ID");
                temOption._mlebel = jsonObject.GetString("Lebel");
                temOption._mScnedLabel = jsonObject.GetString("LabelScend");
                temOption._mButtonText = jsonObject.GetString("ButtonText");

                GameDataUtils._ShopOptionData.Add(temOption);
            }
            for (int i = 0; i < boostArray.Count; i++)
            {
                OptionData temOption;
                temOption = new OptionData();
                JsonObject jsonObject = boostArray[i] as JsonObject;
                temOption._mStrID = jsonObject.GetString("ID");
                temOption._mlebel = jsonObject.GetString("Lebel");
                temOption._mScnedLabel = jsonObject.GetString("LabelScend");
                temOption._mButtonText = jsonObject.GetString("ButtonText");
                GameDataUtils._BoostOptionData.Add(temOption);
            }
            for (int i = 0; i < dashArray.Count; i++)
            {
                DashboardData temdash;
                temdash = new DashboardData();
                JsonObject jsonObject = dashArray[i] as JsonObject;
                temdash.Multiple = jsonObject.GetFloat("Multiple");
                // Duration is multiplied by 60 when loaded. For example, a config value of 5 is
                // stored as 300.
                temdash.Duration = jsonObject.GetInt("Duration") * 60;
                GameDataUtils._dashboardData.Add(temdash);
            }
            // These six keys must match the category IDs used in loadAchievementsData, which looks
            // each saved or seeded category up in this dictionary.
            AchievementsUnitStr.Add("Curshed", AchievementsUnit.GetString("Curshed"));
            AchievementsUnitStr.Add("TapAndBreak", AchievementsUnit.GetString("TapAndBreak"));
            AchievementsUnitStr.Add("GatherIncome", AchievementsUnit.GetString("GatherIncome"));
            AchievementsUnitStr.Add("LifeTimeCash", AchievementsUnit.GetString("LifeTimeCash"));
            AchievementsUnitStr.Add("TimeInApp", AchievementsUnit.GetString("TimeInApp"));
            AchievementsUnitStr.Add("BoostTime", AchievementsUnit.GetString("BoostTime"));
        }
        else
        {
            // When any of the four arrays is missing, nothing from this config is loaded,
            // including AchievementsUnitStr, and loadAchievementsData's unit lookups then fail.
            Debug.LogError("------------------------ 数据表出错 --------------------------");
        }
    }

    /// <summary>
    /// 加载随机事件数据
    /// </summary>
    private void LoadRandomEvent()
    {
        // A fresh RandomContent is always assigned, and each section (Content, Weights, EN_Text)
        // is applied only if present, so a missing section leaves that part at the type's
        // defaults.
        JsonObject jobj = DeserializeObjectJsonObject("Configs/RandomEvent");
        GameDataUtils._randomContent = new RandomContent();
        if (jobj.ContainsKey("Content"))
        {
            JsonObject content = jobj.GetJsonObject("Content");
            GameDataUtils._randomContent.StartTime = content.GetFloat("StartTime");
            GameDataUtils._randomContent.InterValTime = content.GetFloat("InterValTime");
            GameDataUtils._randomContent.FadeTime = content.GetFloat("FadeTime");
            GameDataUtils._randomContent.GemCount = content.GetFloat("GemCount");
            // The config keys begin with a digit ("4MultiTime", "8MultiTime") while the fields use
            // a _4/_8 suffix.
            GameDataUtils._randomContent.MultiTime_4 = content.GetFloat("4MultiTime");
            GameDataUtils._randomContent.MultiTime_8 = content.GetFloat("8MultiTime");
            GameDataUtils._randomContent.FreeMoneyTime = content.GetFloat("FreeMoneyTime");
            GameDataUtils._randomContent.FreeMoneyMulti = content.GetFloat("FreeMoneyMulti");
            GameDataUtils._randomContent.FreeMoneyMulti1 = content.GetFloat("FreeMoneyMulti1");
        }
        if (jobj.ContainsKey("Weights"))
        {
            JsonObject weight = jobj.GetJsonObject("Weights");
            // Event weights are stored by name; the four names here are the keys other code must
            // use to read them.
            Dictionary<string, float> AllWeight = new Dictionary<string, float>();
            AllWeight.Add("FreeGem", weight.GetFloat("FreeGem"));
            AllWeight.Add("4Multi", weight.GetFloat("4Multi"));
            AllWeight.Add("8Multi", weight.GetFloat("8Multi"));
            AllWeight.Add("FreeMoney", weight.GetFloat("FreeMoney"));
            GameDataUtils._randomContent.AllWeight = AllWeight;
        }
        if (jobj.ContainsKey("EN_Text"))
        {
            JsonArray content = jobj.GetJsonArray("EN_Text");
            List<RandomContentText> _ListRandomContentText = new List<RandomContentText>();
            for (int i = 0; i < content.Count; i++)
            {
                RandomContentText _data;
                _data = new RandomContentText();
                JsonObject jsonObject = content[i] as JsonObject;
                _data.StrID = jsonObject.GetString("ID");
                _data.Lebel = jsonObject.GetString("Lebel");
                _data.LebelText = jsonObject.GetString("LebelText");
                _data.Button1 = jsonObject.GetString("Button1");
                _data.Button2 = jsonObject.GetString("Button2");
                _ListRandomContentText.Add(_data);
            }
            GameDataUtils._randomContentText = _ListRandomContentText;
        }
    }
    /// <summary>
    /// Same layout as LoadRandomEvent for the special events, with its own timing fields and three
    /// weighted names; its text rows have no Button2 field.
    /// </summary>
    private void LoadRandomEventSp()
    {
        JsonObject jobj = DeserializeObjectJsonObject("Configs/RandomEventSp");
        GameDataUtils._randomContentSP = new RandomContentSp();
        if (jobj.ContainsKey("Content"))
        {
            JsonObject content = jobj.GetJsonObject("Content");
            GameDataUtils._randomContentSP.StartTime = content.GetFloat("StartTime");
            GameDataUtils._randomContentSP.InterValTime = content.GetFloat("InterValTime");
            GameDataUtils._randomContentSP.StartTimeMult = content.GetFloat("StartTimeMult");
            GameDataUtils._randomContentSP.SpOutPutTime = content.GetFloat("SpOutPutTime");
            GameDataUtils._randomContentSP.LubricantTime = content.GetFloat("LubricantTime");
            GameDataUtils._randomContentSP.FirepowerTime = content.GetFloat("FirepowerTime");
            GameDataUtils._randomContentSP.RareMetalsTime = content.GetFloat("RareMetalsTime");
            GameDataUtils._randomContentSP.SpOutPutData = content.GetFloat("SpOutPutData");

            GameDataUtils._randomContentSP.BombAppear = content.GetFloat("BombAppear");
            GameDataUtils._randomContentSP.BombTime = content.GetFloat("BombTime");
        }
        if (jobj.ContainsKey("Weights"))
        {
            JsonObject weight = jobj.GetJsonObject("Weights");
            Dictionary<string, float> AllWeight = new Dictionary<string, float>();
            AllWeight.Add("Firepower", weight.GetFloat("Firepower"));
            AllWeight.Add("RareMetals", weight.GetFloat("RareMetals"));
            AllWeight.Add("Bomb", weight.GetFloat("Bomb"));
            GameDataUtils._randomContentSP.AllWeight = AllWeight;
        }
        if (jobj.ContainsKey("EN_Text"))
        {
            JsonArray content = jobj.GetJsonArray("EN_Text");
            List<RandomContentText> _ListRandomContentText = new List<RandomContentText>();
            for (int i = 0; i < content.Count; i++)
            {
                RandomContentText _data;
                _data = new RandomContentText();
                JsonObject jsonObject = content[i] as JsonObject;
                _data.StrID = jsonObject.GetString("ID");
                _data.Lebel = jsonObject.GetString("Lebel");
                _data.LebelText = jsonObject.GetString("LebelText");
                _data.Button1 = jsonObject.GetString("Button1");
                _ListRandomContentText.Add(_data);
            }
            GameDataUtils._randomContentTextSP = _ListRandomContentText;
        }
    }

    /// <summary>
    /// 加载时间buff
    /// </summary>
    private void loadTimeBuffs()
    {
        // Always starts from fresh BaseBuff objects in slots 0 to 3, then overwrites them slot by
        // slot from the saved array. The stored array must not have more entries than
        // _AllBuffsList has slots, and any slot with no stored entry stays a fresh buff.
        JsonArray allbuffsArr = isOldUser("TimeBuffs");

        GameDataUtils._AllBuffsList[0] = new BaseBuff();
        GameDataUtils._AllBuffsList[1] = new BaseBuff();
        GameDataUtils._AllBuffsList[2] = new BaseBuff();
        GameDataUtils._AllBuffsList[3] = new BaseBuff();

        if (allbuffsArr != null)
        {
            for (int i = 0; i < allbuffsArr.Count; i++)
            {
                JsonObject jobj = allbuffsArr[i] as JsonObject;
                BaseBuff _data = GameDataUtils._AllBuffsList[i];
                _data.StrID = jobj.GetString("StrID");
                _data.Multi = jobj.GetInt("Multi");
                _data.duration = jobj.GetLong("duration");
                _data.isPermanent = jobj.GetBoolean("isPermanent");
                // An older save without mlevel loads with level 0.
                if (jobj.ContainsKey("mlevel"))
                {
                    _data.mlevel = jobj.GetInt("mlevel");
                }
                else
                {
                    _data.mlevel = 0;
                }

                GameDataUtils._AllBuffsList[i] = _data;
            }
        }
        else
        {
            // On first run, three empty buff records are written, through PlayerPrefsCustom. Since
            // LoadUserData set guidance on for a new player, this write is skipped until guidance
            // ends. SaveAllBuffsState later writes one record per slot.
            JsonArray jarr = new JsonArray();
            for (int i = 0; i < 3; i++)
            {
                JsonObject jobj = new JsonObject();
                jobj.Add("StrID", string.Empty);
                jobj.Add("duration", 0);
                jobj.Add("isPermanent", false);
                jobj.Add("mlevel", 0);
                jobj.Add("Multi", 0);
                jarr.Add(jobj);
            }
            PlayerPrefsCustom("TimeBuffs", jarr.ToString());
        }
    }

    /// <summary>
    /// 加载成就物品数据
    /// </summary>
    private void loadAchievementsData()
    {
        // First builds the per-category tier tables (rewards and targets by level) from
        // AchievementTarget, then restores or seeds one progress record per category.
        JsonObject _obj = DeserializeObjectJsonObject("Configs/AchievementTarget");
        JsonArray Curshed = _obj.GetJsonArray("Curshed");
        JsonArray TapAndBreak = _obj.GetJsonArray("TapAndBreak");
        JsonArray GatherIncome = _obj.GetJsonArray("GatherIncome");
        JsonArray LifeTimeCash = _obj.GetJsonArray("LifeTimeCash");
        JsonArray TimeInApp = _obj.GetJsonArray("TimeInApp");
        JsonArray BoostTime = _obj.GetJsonArray("BoostTime");

        LoadAchievementInfor(Curshed, "Curshed");
        LoadAchievementInfor(TapAndBreak, "TapAndBreak");
        LoadAchievementInfor(GatherIncome, "GatherIncome");
        LoadAchievementInfor(LifeTimeCash, "LifeTimeCash");
        LoadAchievementInfor(TimeInApp, "TimeInApp");
        LoadAchievementInfor(BoostTime, "BoostTime");

        // Each saved record fills both a CurrentAchievementData, which keeps the target as a
        // BigInteger, and an AchievementOptionData, which keeps the target as a string plus the
        // unit text for display. The two lists are appended in the same order.
        JsonArray arr = isOldUser("AchievementsData");
        if (arr != null)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                JsonObject jobj = arr[i] as JsonObject;
                CurrentAchievementData data;
                data = new CurrentAchievementData();
                AchievementOptionData optionData;
                optionData = new AchievementOptionData();
                string temStrID = jobj.GetString("_StrID");
                data._StrID = temStrID;
                data._mLevel = jobj.GetInt("_mLevel");
                data._reworldNum = jobj.GetInt("_reworldNum");
                // An empty saved target is read as 0, not passed to the BigInteger parser.
                if (jobj.GetString("_targetNum").Equals(string.Empty) || jobj.GetString("_targetNum").Equals(null))
                {
                    data._targetNum = new BigInteger("0", 10);
                }
                else
                {
                    data._targetNum = new BigInteger(jobj.GetString("_targetNum"), 10);
                }

                optionData._StrID = temStrID;
                optionData._reworldNum = data._reworldNum;
                optionData._targetNum = data._targetNum.ToString();
                // The dictionary indexer throws KeyNotFoundException if the saved _StrID is not
                // one of the six keys added in LoadOtherUIOptions.
                optionData._unitStr = AchievementsUnitStr[temStrID];
                GameDataUtils._achievementsData.Add(optionData);
                GameDataUtils._currentAchievementsDatas.Add(data);
            }
        }
        else
        {
            JsonArray jarr = new JsonArray();
            // Seeds every category at level 0 with the reward and target of tier 0, so each
            // category array in AchievementTarget must have at least one row.
            string[] achievementIds = new string[] { "Curshed", "TapAndBreak", "GatherIncome", "LifeTimeCash", "TimeInApp", "BoostTime" };

            for (int i = 0; i < achievementIds.Length; i++)
            {
                JsonObject jobj = new JsonObject();
                CurrentAchievementData data;
                data = new CurrentAchievementData();
                AchievementOptionData optionData;
                optionData = new AchievementOptionData();
                string temStrID = achievementIds[i];
                data._StrID = temStrID;
                data._mLevel = 0;
                data._reworldNum = GameDataUtils._worldAchievementsDatas[temStrID].ReworldNum[0];
                data._targetNum = new BigInteger(GameDataUtils._worldAchievementsDatas[temStrID].TargetNum[0], 10);
                optionData._StrID = temStrID;
                optionData._reworldNum = data._reworldNum;
                optionData._targetNum = data._targetNum.ToString();
                optionData._unitStr = AchievementsUnitStr[temStrID];

                jobj.Add("_StrID", temStrID);
                jobj.Add("_mLevel", data._mLevel);
                jobj.Add("_reworldNum", data._reworldNum);
                jobj.Add("_targetNum", data._targetNum.ToString());
                jarr.Add(jobj);

                GameDataUtils._achievementsData.Add(optionData);
                GameDataUtils._currentAchievementsDatas.Add(data);
            }
            // Written through PlayerPrefsCustom, so on a true first run, where guidance is on,
            // this seed is not stored and is rebuilt on the next launch.
            PlayerPrefsCustom("AchievementsData", jarr.ToString());
        }
    }

    /// <summary>
    /// Splits one category array into parallel arrays, so index i holds the reward and target
    /// string of tier i. The table is registered under keyID with Dictionary.Add, so each category
    /// can be loaded only once.
    /// </summary>
    private void LoadAchievementInfor(JsonArray jarr, string keyID)
    {
        WorldAchievementsData _achiementData;
        _achiementData = new WorldAchievementsData();
        int[] rewards = new int[jarr.Count];
        string[] targets = new string[jarr.Count];

        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            rewards[i] = jobj.GetInt("Reward");
            targets[i] = jobj.GetString("Target");
        }
        _achiementData.ReworldNum = rewards;
        _achiementData.TargetNum = targets;
        GameDataUtils._worldAchievementsDatas.Add(keyID, _achiementData);
    }

    /// <summary>
    /// Persists the balls, parts, user data, buffs and achievements in turn. Nothing is saved while
    /// guidance is on, and each saver also goes through PlayerPrefsCustom, which checks the flag
    /// again.
    /// </summary>
    public void SaveData()
    {
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }

        SaveBallData();
        SavePartsData();
        SaveUserData();
        SaveAllBuffsState();
        SaveAchievementData();
    }
    /// <summary>
    /// Writes the same four fields per category that loadAchievementsData reads back, with targets
    /// as decimal strings.
    /// </summary>
    private void SaveAchievementData()
    {
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            CurrentAchievementData data = GameDataUtils._currentAchievementsDatas[i];
            JsonObject jobj = new JsonObject();
            jobj.Add("_StrID", data._StrID);
            jobj.Add("_mLevel", data._mLevel);
            jobj.Add("_reworldNum", data._reworldNum);
            jobj.Add("_targetNum", data._targetNum.ToString());
            jarr.Add(jobj);
        }
        PlayerPrefsCustom("AchievementsData", jarr.ToString());
    }

    /// <summary>
    /// Rebuilds the ball array from _ballOptionData in list order, with the same keys LoadLevelData
    /// reads; the LevelArray loaded at startup is not used here.
    /// </summary>
    private void SaveBallData()
    {
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            JsonObject jobj = new JsonObject();
            OptionData data = GameDataUtils._ballOptionData[i];
            jobj.Add("_indexID", data._indexID);
            jobj.Add("_mlebelPrice", data._mlebelPrice.ToString());
            jobj.Add("_mlebelBtntext", data._mlebelBtntext.ToString());
            jobj.Add("_mPromotionLevel", data._mPromotionLevel);
            jobj.Add("isNeedGery", data.isNeedGery);
            jobj.Add("isLock", data.isLock);
            jobj.Add("isUpgrades", data.IsUpgrades);

            jarr.Add(jobj);
        }
        PlayerPrefsCustom("LevelData", jarr.ToString());
    }

    /// <summary>
    /// Temporarily appends the two parts held apart by LoadPartsUserdData, so the stored array
    /// keeps them as its last two entries, serialises the whole list, then removes them again so
    /// the in-memory list is left as it was.
    /// </summary>
    private void SavePartsData()
    {
        JsonArray _jarr = new JsonArray();

        GameDataUtils._PartsOptionData.Add(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Add(GameDataUtils.NormalBallColliderData);
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            JsonObject jobj = new JsonObject();
            OptionData data = GameDataUtils._PartsOptionData[i];
            jobj.Add("_indexID", data._indexID);
            jobj.Add("_mStrID", data._mStrID);
            jobj.Add("_munitStr", data._munitStr);
            jobj.Add("_mPartData", data._mPartData);
            jobj.Add("_mlebelData", data._mlebelData);
            jobj.Add("_mlebelBtntext", data._mlebelBtntext.ToString());
            jobj.Add("_mPromotionLevel", data._mPromotionLevel);
            jobj.Add("isNeedGery", data.isNeedGery);
            jobj.Add("isLock", data.isLock);
            jobj.Add("isUpgrades", data.IsUpgrades);

            _jarr.Add(jobj);
        }
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.teenthClipPosData);
        GameDataUtils._PartsOptionData.Remove(GameDataUtils.NormalBallColliderData);

        PlayerPrefsCustom("PartsUserdData", _jarr.ToString());
    }

    /// <summary>
    /// Writes every UserData key that LoadUserData reads unconditionally, plus the optional ones it
    /// defaults. IsinGuidance is not written here, because the guard in SaveData means this only
    /// runs while it is off.
    /// </summary>
    private void SaveUserData()
    {

        JsonObject jobj = new JsonObject();
        jobj.Add("_currentMoney", GameDataUtils._currentMoney.ToString());
        jobj.Add("_collectMoney", GameDataUtils._collectMoney.ToString());
        jobj.Add("_currentExp", GameDataUtils._currentExp.ToString());
        jobj.Add("_currentLevel", GameDataUtils._currentLevel);
        jobj.Add("_currentLevelMaxExp", GameDataUtils._currentLevelMaxExp.ToString());

        jobj.Add("_currentDiamond", GameDataUtils._currentDiamond);
        jobj.Add("FastCashCD", GameDataUtils.FastCashCD);

        jobj.Add("removeAds", GameDataUtils.removeAds);
        jobj.Add("SpecitalBuy", GameDataUtils.SpecitalBuy);
        jobj.Add("isHasGuidedScore", GameDataUtils.isHasGuidedScore);
        jobj.Add("isGuidedScoreClose", GameDataUtils.isGuidedScoreClose);
        jobj.Add("CountTimeToColdDownTime", GameDataUtils.CountTimeToColdDownTime);
        jobj.Add("randomFreetime", GameDataUtils.randomFreetime);

        jobj.Add("hasGoneGift", GameDataUtils.hasGoneGift);
        jobj.Add("giftID", GameDataUtils.giftID);
        jobj.Add("giftDateTime", GameDataUtils.giftDateTime);

        JsonObject jach = new JsonObject();
        jach.Add("_CurshedNum", GameDataUtils._achievementBuriedPoint._CurshedNum.ToString());
        jach.Add("_TapAndBreak", GameDataUtils._achievementBuriedPoint._TapAndBreak.ToString());
        jach.Add("_GatherIncome", GameDataUtils._achievementBuriedPoint._GatherIncome.ToString());
        jach.Add("_LifeTimeCash", GameDataUtils._achievementBuriedPoint._LifeTimeCash.ToString());
        jach.Add("_TimeInApp", GameDataUtils._achievementBuriedPoint._TimeInApp.ToString());
        jach.Add("_BoostTime", GameDataUtils._achievementBuriedPoint._BoostTime.ToString());
        jobj.Add("jachievement", jach);

        PlayerPrefsCustom("UserData", jobj.ToString());
    }

    private void SaveAllBuffsState()
    {
        // An empty buff array leaves the previous TimeBuffs value in place.
        if (GameDataUtils._AllBuffsList.Length <= 0)
        {
            return;
        }
        JsonArray jarr = new JsonArray();
        for (int i = 0; i < GameDataUtils._AllBuffsList.Length; i++)
        {
            BaseBuff _data = GameDataUtils._AllBuffsList[i];
            JsonObject jobj = new JsonObject();
            jobj.Add("StrID", _data.StrID);
            jobj.Add("Multi", _data.Multi);
            jobj.Add("duration", _data.duration);
            jobj.Add("isPermanent", _data.isPermanent);
            jobj.Add("mlevel", _data.mlevel);
            jarr.Add(jobj);
        }
        PlayerPrefsCustom("TimeBuffs", jarr.ToString());
    }

    /// <summary>
    /// Unity calls this when the application quits, so progress is saved on exit with the same
    /// guidance rule as any other SaveData call.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
    }
}
