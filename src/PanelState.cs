/// <summary>
/// Panel visibility; Open is 0 and so is the default value.
/// </summary>
public enum PanelState
{
    Open,
    Close
}
