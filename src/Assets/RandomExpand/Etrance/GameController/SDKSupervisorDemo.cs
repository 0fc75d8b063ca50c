/*
 * A single component that survives scene loads and fronts the ad and analytics services. Awake
 * stores the static instance, sets the global audio volume from the saved sound switch, and caches
 * once whether analytics may be recorded. Every event method goes through Record, which drops
 * events while that flag is false. ShowADS picks a banner, interstitial or rewarded video by type,
 * applies the remove-ads flag to banners and interstitials only, and sets ADSPlaying while a
 * full-screen ad runs.
 */
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using UnityEngine;

/// <summary>
/// SDK 管理：广告（_SDK.AdService）与统计（_SDK.AnalyticsService）。
/// 统计只在 EndGame.ComPare() 校验通过（包名与签名正确）时记录。
/// </summary>
public class SDKSupervisorDemo : MonoBehaviour
{
    public static SDKSupervisorDemo _ins;

    [HideInInspector]
    public DBManager _dBManager;

    private static bool _canRecord;

    public bool HasVideoADS
    {
        get { return _SDK.AdService.VideoReady; }
    }

    public bool HasBanner
    {
        get { return _SDK.AdService.BannerReady; }
    }

    [HideInInspector]
    public bool ADSPlaying;

    void Awake()
    {
        _ins = this;
        _dBManager = GetComponent<DBManager>();
        DontDestroyOnLoad(gameObject);
        AudioListener.volume = MSoundManager.isAllVolumeOn() ? 1f : 0f;
        // This is checked only here; every later event reads the cached value, so analytics stays
        // off for the whole session if the check fails.
        _canRecord = EndGame.ComPare();
    }

    /// <summary>
    /// 显示广告 type：0 横幅，1 插屏，2 激励视频；place 为广告位
    /// </summary>
    public void ShowADS(int type, int place, Callback done = null)
    {
        switch (type)
        {
            case 0:
                if (!GameDataUtils.removeAds && HasBanner)
                {
                    _SDK.AdService.ShowBanner(place);
                }
                break;
            case 1:
                // With ads removed, the interstitial is skipped but done still runs at once, so
                // the caller's flow carries on.
                if (GameDataUtils.removeAds)
                {
                    if (done != null) done();
                    return;
                }
                // Set before showing and cleared only in the completion callback, so it stays true
                // until the service calls back.
                ADSPlaying = true;
                _SDK.AdService.ShowInterstitial(place, () =>
                {
                    ADSPlaying = false;
                    if (done != null) done();
                });
                break;
            case 2:
                // With no rewarded video ready, the method returns without calling done, so the
                // caller gets neither a reward nor a callback.
                if (!HasVideoADS)
                {
                    return;
                }
                ADSPlaying = true;
                _SDK.AdService.ShowRewardedVideo(place, () =>
                {
                    ADSPlaying = false;
                    if (done != null) done();
                });
                break;
        }
    }

    public void RemoveADS()
    {
        GameDataUtils.removeAds = true;
        Record("RemoveADS");
    }

    /// <summary> 已解锁的车辆数 </summary>
    public int CaculateUnluck()
    {
        int count = 0;
        // Counts the entries whose isLock is false; an empty list gives 0.
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            if (!GameDataUtils._ballOptionData[i].isLock)
            {
                count++;
            }
        }
        return count;
    }

    public void FBDataLevel(int level)
    {
        Record("FB_Level", level.ToString());
    }

    public void FBDataUnlock(int index)
    {
        Record("FB_Unlock", index.ToString());
    }

    public void FBDataTrutorial(int step)
    {
        Record("FB_Tutorial", step.ToString());
    }

    public void UnlockForADS(string value)
    {
        Record("UnlockForADS", value);
    }

    /// <summary> 统计事件：埋点表中有该 KeyName 时，先发送其 KeyValue，再发送调用方给的值 </summary>
    public static void GADesignEvent(string name, params string[] values)
    {
        StatisticsData data;
        if (GameDataUtils.statisticsDatas.TryGetValue(name, out data) && !string.IsNullOrEmpty(data.KeyValue))
        {
            // Example: values {"5"} with a configured KeyValue "k" become {"k", "5"}; a null
            // values array becomes just {"k"}.
            string[] all = new string[1 + (values == null ? 0 : values.Length)];
            all[0] = data.KeyValue;
            if (values != null)
            {
                values.CopyTo(all, 1);
            }
            values = all;
        }
        Record(name, values);
    }

    private static void Record(string name, params string[] values)
    {
        if (!_canRecord)
        {
            return;
        }
        _SDK.AnalyticsService.LogEvent(name, values);
    }
}
