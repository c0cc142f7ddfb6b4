/// <summary>
/// Share button display states, valued 0 to 2 in order.
/// </summary>
public enum ButtonShareState
{
    isClosed,
    isIcon,
    isShareWindows
}
