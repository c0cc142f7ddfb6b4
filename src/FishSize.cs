/// <summary>
/// Fish size classes, from Boss at 0 down to Small at 3.
/// </summary>
public enum FishSize
{
    Boss,
    Big,
    Middle,
    Small
}
