/// <summary>
/// Two movement styles: Straight is 0 and the default, Turn is 1.
/// </summary>
public enum MoveType
{
    Straight, Turn
}
