// Stand-in for the rewarded-video ad network (outside service): plain headless stand-in, shows no real ad.
using System;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// Has an ad ready, and every ad shown is reported watched to the end. A test may set AdReady
    /// to false to have none ready.
    /// </summary>
    public static class RewardedAds
    {
        public static bool AdReady = true;

        public static void Load(string adUnitId)
        {
            Debug.Log("RewardedAds: load " + adUnitId);
        }

        public static bool IsReady()
        {
            return AdReady;
        }

        /// <summary>
        /// Calls onClosed once: true when the ad was watched to the end, false when none was ready.
        /// </summary>
        public static void Show(Action<bool> onClosed)
        {
            bool watched = AdReady;
            Debug.Log("RewardedAds: show, watched to the end = " + watched);
            if (onClosed != null)
            {
                onClosed(watched);
            }
        }
    }
}
