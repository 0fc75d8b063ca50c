// Stand-in for the ad network SDK (_SDK): a rewarded video is ready by default; a shown ad completes at once and calls back.
// A test may set VideoReady = false.
using System;

namespace _SDK
{
    public static class AdService
    {
        public static bool VideoReady = true;
        public static bool BannerReady = true;

        public static void ShowBanner(int place) { Console.Error.WriteLine("Ad banner " + place); }
        public static void ShowInterstitial(int place, Action done)
        {
            Console.Error.WriteLine("Ad interstitial " + place);
            done?.Invoke();
        }
        public static void ShowRewardedVideo(int place, Action done)
        {
            Console.Error.WriteLine("Ad rewarded video " + place + (VideoReady ? "" : " (not ready)"));
            if (VideoReady) done?.Invoke();
        }
    }
}
