/*
 * Holds the configuration as plain public static fields that other code reads directly, such as
 * DDShare passing APPSTORE_URL to the share sheet. No field has an initializer, so each string is
 * null until it is assigned.
 */
namespace RENLAVO
{
    /// <summary>
    /// 全局配置: the ad channel, store link and ad ids, set once by GameGlobalInit.Init.
    /// </summary>
    public static class DDGlobalData
    {
        public enum enumPUBLISHER_TYPE
        {
            GT7,
        }

        /// <summary>
        /// GT7 is the only member, so this field holds GT7 even before it is assigned, because an
        /// enum field starts at zero.
        /// </summary>
        public static enumPUBLISHER_TYPE PUBLISHER_TYPE;

        public static string APPSTORE_URL;

        public static string ANDROID_ADMOB_APPID;
        public static string ANDROID_ADMOB_BANNER;
        public static string ANDROID_ADMOB_PAGE;
        public static string ANDROID_ADMOB_REWARD_VIDEO;

        public static string IOS_ADMOB_APPID;
        public static string IOS_ADMOB_BANNER;
        public static string IOS_ADMOB_PAGE;
        public static string IOS_ADMOB_REWARD_VIDEO;

        public static string ANDROID_FACEBOOK_BANNER_KEY;
        public static string ANDROID_FACEBOOK_PAGE_KEY;
        public static string IOS_FACEBOOK_BANNER_KEY;
        public static string IOS_FACEBOOK_PAGE_KEY;
    }
}
