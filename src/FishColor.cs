/// <summary>
/// Fish colors; Empty is 0, the value of an unset FishColor field.
/// </summary>
public enum FishColor
{
    Empty,
    Red,
    Pink,
    BrightPurple,
    Purple,
    DarkPurple,
    Blue,
    Cyan,
    Green,
    Yellow

}
