/// <summary>
/// Game round states, from Start at 0 to Success at 3.
/// </summary>
public enum GameSate
{
    Start,
    Gaming,
    Fail,
    Success
}
