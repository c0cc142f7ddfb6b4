namespace RENLAVO
{
    /// <summary>
    /// Opens the platform's native share sheet with the store link.
    /// </summary>
    public static class DDShare
    {
        public static void DoShareNative()
        {
            Services.ShareSheet.Share(DDGlobalData.APPSTORE_URL);
        }
    }
}
