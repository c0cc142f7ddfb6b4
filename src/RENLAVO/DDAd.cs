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
            Services.RewardedAds.Load(DDGlobalData.ANDROID_ADMOB_REWARD_VIDEO);
        }

        public bool RewardAdIsReady()
        {
            return Services.RewardedAds.IsReady();
        }

        /// <summary>
        /// aBonusAction gets true if the ad was watched to the end, otherwise false.
        /// </summary>
        public void RewardAdShow(Action<bool> aBonusAction)
        {
            Services.RewardedAds.Show(aBonusAction);
        }
    }
}
