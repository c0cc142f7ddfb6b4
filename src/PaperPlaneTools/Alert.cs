namespace PaperPlaneTools
{
    /// <summary>
    /// A native alert dialog as IAlertPlatformAdapter shows it.
    /// </summary>
    public class Alert
    {
    }
}
