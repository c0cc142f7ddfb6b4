using System;

namespace RENLAVO
{
    /// <summary>
    /// Rewarded ads, handed on to the ad network. The instance is made on first use of sInstance
    /// and then loads the reward unit named in DDGlobalData.
    /// </summary>
    public class DDAd : IDDAdReward
    {
        private static DDAd sAd;

        public static DDAd sInstance
        {
            get
            {
                if (sAd == null)
                {
                    sAd = new DDAd();
                }
                return sAd;
            }
        }

        private DDAd()
        {
#if UNITY_IOS
            Services.RewardedAds.Load(DDGlobalData.IOS_ADMOB_REWARD_VIDEO);
#else
            Services.RewardedAds.Load(DDGlobalData.ANDROID_ADMOB_REWARD_VIDEO);
#endif
        }

        public bool RewardAdIsReady()
        {
            return Services.RewardedAds.IsReady();
        }

        /// <summary>
        /// aBonusAction gets true once if the ad was watched to the end, otherwise false once.
        /// </summary>
        public void RewardAdShow(Action<bool> aBonusAction = null)
        {
            bool called = false;
            Services.RewardedAds.Show((bool aSuccess) =>
            {
                if (called)
                {
                    return;
                }
                called = true;
                if (aBonusAction != null)
                {
                    aBonusAction(aSuccess);
                }
            });
        }
    }
}
